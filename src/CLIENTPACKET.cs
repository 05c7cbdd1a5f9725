using UnityEngine;

// 패킷 처리 열거형
public enum CLIENTPACKET
{	// Move
	MC_MOVE = 0,
	// 공격
	MC_ATTACK,
	// 대련 시작
	MC_VSSTART,
	// 몸통 데미지
	MC_DAMAGE,
 	MC_JANGCRASH, // 몸통으로 충돌하기시작, 끝	
	MC_GUARD,
	MC_JUMPATTACK,
	
	// Game exit
	MC_GAMEEXIT,
	// Game log
	MC_GAMELOG,
	// Live
	MC_LIVE,
	
	// 로비
	MC_SAY,
	MC_ROOMIN,
	MC_READY,
	MC_MAKEROOM,
	MC_WINNER,
	MC_ROOMEXIT,
	MC_HP,
	MC_PING,
	MC_MYKILL,
	MC_REMOVE,
	MC_NOTICE,
	MC_QUICKJOIN,
	
	// Ping
	MC_PING_REQUEST,
	// 종료
	MC_ROOMEND,
	// 죽음
	MC_MYDEAD,
	
	/// <summary>
	/// Count of packet types; keep it last.
	/// </summary>
	MC_MAX,
}
