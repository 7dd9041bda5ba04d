/// <summary>
/// 메시지 번호. 각 값은 GameData/messageKor, messageEng, messageJpn 파일의 줄 번호이다.
/// 0 (유닛 강화 확인), 68~70 (용사 이름), 71 (필요 레벨)은 코드에서 숫자로 직접 쓴다.
/// </summary>
public class Msg
{
	/// <summary>
	/// 골드 부족, 상점으로 이동 여부 (예/아니오)
	/// </summary>
	public const int loadGemShopNeedGold = 1;

	/// <summary>
	/// 보석 부족, 상점으로 이동 여부 (예/아니오)
	/// </summary>
	public const int loadGemShopNeedGem = 2;

	/// <summary>
	/// 아이템 구입 확인 (가격 표시)
	/// </summary>
	public const int shopBuy = 3;

	/// <summary>
	/// 아이템 판매 확인 (가격 표시)
	/// </summary>
	public const int shopSell = 4;

	/// <summary>
	/// 장착 중인 아이템은 판매 불가
	/// </summary>
	public const int shopEquippedSell = 5;

	/// <summary>
	/// 이미 가지고 있는 아이템
	/// </summary>
	public const int inInvenItem = 6;

	/// <summary>
	/// 레벨 부족으로 장착 불가
	/// </summary>
	public const int needmoreLv = 7;

	/// <summary>
	/// 레벨 부족으로 구입 불가
	/// </summary>
	public const int needmoreLvForBuy = 8;

	/// <summary>
	/// 유닛이 이미 최고 레벨
	/// </summary>
	public const int upgradeMaxLv = 9;

	/// <summary>
	/// 궁수 고용 확인 (보석 가격 표시)
	/// </summary>
	public const int buyArcher = 10;

	/// <summary>
	/// 마법사 고용 확인 (보석 가격 표시)
	/// </summary>
	public const int buyMage = 11;

	/// <summary>
	/// 슬롯 데이터 삭제 확인
	/// </summary>
	public const int deleteSlotData = 12;

	/// <summary>
	/// 이름 선택 창의 제목
	/// </summary>
	public const int inputHeroname = 13;

	/// <summary>
	/// 이름을 고르지 않았을 때의 제목
	/// </summary>
	public const int minHeronameLength = 14;

	/// <summary>
	/// 서바이벌 기록 전송과 랭킹 보기 확인
	/// </summary>
	public const int requsetRanking = 15;

	/// <summary>
	/// 네트워크 연결 확인 요청
	/// </summary>
	public const int checkNetwork = 16;

	/// <summary>
	/// 서버 응답 대기
	/// </summary>
	public const int plzWait = 17;

	/// <summary>
	/// 서버 응답 없음
	/// </summary>
	public const int rcvTimeout = 18;

	/// <summary>
	/// 카드 씬 점술사 안내
	/// </summary>
	public const int cardSceneInfo = 19;

	/// <summary>
	/// 카드 결과: 천사 0장
	/// </summary>
	public const int cardSceneResult0 = 20;

	/// <summary>
	/// 카드 결과: 천사 1장
	/// </summary>
	public const int cardSceneResult1 = 21;

	/// <summary>
	/// 카드 결과: 천사 2장
	/// </summary>
	public const int cardSceneResult2 = 22;

	/// <summary>
	/// 카드 결과: 천사 3장
	/// </summary>
	public const int cardSceneResult3 = 23;

	/// <summary>
	/// 카드 결과: 천사 4장
	/// </summary>
	public const int cardSceneResult4 = 24;

	/// <summary>
	/// 인트로 대사 1: 책
	/// </summary>
	public const int intro1 = 25;

	/// <summary>
	/// 인트로 대사 2: 용사
	/// </summary>
	public const int intro2 = 26;

	/// <summary>
	/// 인트로 대사 3: 책
	/// </summary>
	public const int intro3 = 27;

	/// <summary>
	/// 인트로 대사 4: 용사
	/// </summary>
	public const int intro4 = 28;

	/// <summary>
	/// 인트로 대사 5: 책
	/// </summary>
	public const int intro5 = 29;

	/// <summary>
	/// 인트로 대사 6: 검사
	/// </summary>
	public const int intro6 = 30;

	/// <summary>
	/// 인트로 대사 7: 용사
	/// </summary>
	public const int intro7 = 31;

	/// <summary>
	/// 인트로 대사 8: 검사
	/// </summary>
	public const int intro8 = 32;

	/// <summary>
	/// 인트로 대사 9: 용사
	/// </summary>
	public const int intro9 = 33;

	/// <summary>
	/// 인트로 대사 10: 궁수
	/// </summary>
	public const int intro10 = 34;

	/// <summary>
	/// 인트로 대사 11: 마법사
	/// </summary>
	public const int intro11 = 35;

	/// <summary>
	/// 인트로 대사 12: 용사
	/// </summary>
	public const int intro12 = 36;

	/// <summary>
	/// 인트로 대사 13: 궁수
	/// </summary>
	public const int intro13 = 37;

	/// <summary>
	/// 인트로 대사 14: 마법사 (잠꼬대, 세 번 쓰임)
	/// </summary>
	public const int intro14 = 38;

	/// <summary>
	/// 인트로 대사 15: 용사
	/// </summary>
	public const int intro15 = 39;

	/// <summary>
	/// 인트로 대사 16: 궁수
	/// </summary>
	public const int intro16 = 40;

	/// <summary>
	/// 인트로 대사 17: 용사
	/// </summary>
	public const int intro17 = 41;

	/// <summary>
	/// 인트로 대사 18: 궁수
	/// </summary>
	public const int intro18 = 42;

	/// <summary>
	/// 인트로 대사 19: 마법사
	/// </summary>
	public const int intro19 = 43;

	/// <summary>
	/// 인트로 대사 20: 용사
	/// </summary>
	public const int intro20 = 44;

	/// <summary>
	/// 인트로 대사 21: 궁수
	/// </summary>
	public const int intro21 = 45;

	/// <summary>
	/// 프롤로그 패배 후 드래곤 대사 1
	/// </summary>
	public const int introDie1 = 46;

	/// <summary>
	/// 프롤로그 패배 후 드래곤 대사 2
	/// </summary>
	public const int introDie2 = 47;

	/// <summary>
	/// 프롤로그 후 이야기 1
	/// </summary>
	public const int introEnd1 = 48;

	/// <summary>
	/// 프롤로그 후 이야기 2
	/// </summary>
	public const int introEnd2 = 49;

	/// <summary>
	/// 프롤로그 후 이야기 3
	/// </summary>
	public const int introEnd3 = 50;

	/// <summary>
	/// 엔딩 대사 1: 책
	/// </summary>
	public const int ending1 = 51;

	/// <summary>
	/// 엔딩 대사 2: 검사
	/// </summary>
	public const int ending2 = 52;

	/// <summary>
	/// 엔딩 대사 3: 궁수
	/// </summary>
	public const int ending3 = 53;

	/// <summary>
	/// 엔딩 대사 4: 마법사
	/// </summary>
	public const int ending4 = 54;

	/// <summary>
	/// 엔딩 대사 5: 검사
	/// </summary>
	public const int ending5 = 55;

	/// <summary>
	/// 엔딩 대사 6: 용사
	/// </summary>
	public const int ending6 = 56;

	/// <summary>
	/// 엔딩 마지막 문구 (한 줄)
	/// </summary>
	public const int ending7 = 57;
}
