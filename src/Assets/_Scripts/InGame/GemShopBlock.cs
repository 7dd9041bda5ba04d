/*
 * Describes and draws one product tile in the gem shop. Inspector fields give up to two reward
 * types and counts plus price strings. The first Update after each enable calls SetBlock once,
 * which reads the saved language and lays out the tile. Free tiles show ObjFreeSet and hide the
 * price, count and symbols. Paid tiles show the reward counts, the price and the symbol picked by
 * type. GemShopManager reads Index, type, type2, InputRewardCount and InputRewardCount2 when a
 * purchase succeeds.
 */
using System;
using UnityEngine;

//####################################################################################################
//USER FUNCTIONS AREA
//####################################################################################################

///<remarks>
/// GemShopBlock
///</remarks>
#region TYPE: class, CLASS: GemShopBlock(Auto gen info)
public class GemShopBlock : MonoBehaviour {
	/// <summary>
	/// The order matters because (int)type indexes PriceTypeSimbol, so gold is 0 and gem is 1.
	/// </summary>
	public enum PriceType
	{
	    gold,
	    gem,
	    free,
	    none
	}

	public PriceType type = PriceType.gem;
	public PriceType type2 = PriceType.gem;
	
	public int Index;
	public AuiSpriteNumber CountNum;
	public AuiSpriteNumber CountNum2;
	
	public AuiSprite GetMoney0;
	public AuiSpriteNumber GetMoney1;
	
	public int	InputRewardCount;
	public int	InputRewardCount2;
	public string Price;
	public string	PriceKor;
	public string	PriceEng;
	public string	PriceJpn;
	
	public AuiSprite[] PriceTypeSimbol;
	public AuiSprite[] Temp;
	public GameObject ObjAddSymbol;
	public GameObject[] ObjFreeSet;

	/// <summary>
	/// Reset in OnEnable, so the layout is rebuilt with the current language each time the tile is
	/// shown.
	/// </summary>
	private bool bSet = false;
	
	private int iLanguage;
	private const int lanKor = 0;
	private const int lanEng = 1;
	private const int lanJpn = 2;
	
	void OnEnable(){
		bSet = false;
		// A missing "Language" preference gives 0, which is lanKor.
		iLanguage = PlayerPrefs.GetInt ("Language", 0);
	}

	void SetBlock(){
		int iIndex = 0;
		if( type == PriceType.free ){
			
			for(iIndex = 0; iIndex < ObjFreeSet.Length; iIndex++){
				ObjFreeSet[iIndex].gameObject.SetActiveRecursively(true);
			}
			
			for(iIndex = 0; iIndex < PriceTypeSimbol.Length; iIndex++){
				PriceTypeSimbol[iIndex].gameObject.SetActiveRecursively(false);
			}
			
			CountNum.visible = false;
			
			for(iIndex = 0; iIndex < Temp.Length; iIndex++){
				Temp[iIndex].visible = false;
			}
			
			GetMoney1.visible = false;
			
			if( ObjAddSymbol != null ){
				ObjAddSymbol.gameObject.SetActiveRecursively(false);
			}
			
		}else{
			// 박스에 들어가는 내용 설정
			if(iLanguage == lanKor){
				// Temp needs at least four entries. Entry 3 takes frame 0 for Korean and frame 1
				// for every other language.
				Temp[3].SetFrame(0);
			}else{
				Temp[3].SetFrame(1);
			}
			
			CountNum.visible = true;
			CountNum.numberValue = InputRewardCount;
			CountNum.Start();
			
			if( CountNum2 != null){
				// A second count is shown only when type2 is not none and its count is non-zero.
				// Otherwise CountNum2 keeps whatever state it had.
				if( type2 != PriceType.none && InputRewardCount2 != 0){
					CountNum2.visible = true;
					CountNum2.numberValue = InputRewardCount2;
					CountNum2.Start();
				} 
			}
			
			for(iIndex = 0; iIndex < Temp.Length; iIndex++){
				Temp[iIndex].visible = true;
			}
			
			GetMoney1.visible = true;
			
			for(iIndex = 0; iIndex < ObjFreeSet.Length; iIndex++){
				ObjFreeSet[iIndex].gameObject.SetActiveRecursively(false);
			}
			
			// 세팅하는 곳
			if(iLanguage == lanKor){

				// For Korean, GetMoney0 is hidden and GetMoney1 moves to its position, so the
				// whole price from PriceKor, which must be an integer string, sits where the first
				// part would be.
				Temp[1].visible = false;
				Temp[1].SetFrame(0);
				GetMoney0.visible = false;
				GetMoney0.SetFrame(0);
				
				//GetMoney 변경
				GetMoney1.SetValue( int.Parse( PriceKor ) );
				
				// transform.position 변경
				
				GetMoney1.transform.position = GetMoney0.transform.position;
				
			}else{
				// 스프라이트 대치
				int iPriceData = int.Parse( Price.Split(".".ToCharArray())[0] );
				// Price is split at the dot: "1.99" gives GetMoney0 frame 1 and GetMoney1 the
				// number 99. Price must contain a dot, or index [1] throws.
				GetMoney0.SetFrame( iPriceData );
				iPriceData = int.Parse( Price.Split(".".ToCharArray())[1] );
				GetMoney1.numberValue = iPriceData;
				GetMoney1.Start();
			}
						
			// 네모로고 그림
			for(iIndex = 0; iIndex < PriceTypeSimbol.Length; iIndex++){
				// Only the symbol whose index equals (int)type stays active. Every symbol is then
				// placed at the same spot.
				if(iIndex == (int)type ){
					PriceTypeSimbol[iIndex].gameObject.SetActiveRecursively(true);
				}else{
					PriceTypeSimbol[iIndex].gameObject.SetActiveRecursively(false);
				}
				
				PriceTypeSimbol[iIndex].transform.localPosition = new Vector3(-96.53912f, 43.43263f, -20f);
				
				// 젬 네모
				if(iIndex == 0){
					// Index 0 keeps full scale and index 1 is drawn at 0.8.
					PriceTypeSimbol[iIndex].transform.localScale = new Vector3(1f, 1f, 1f);
				}
				// 심법석 네모
				if(iIndex == 1){
					PriceTypeSimbol[iIndex].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				}
				
			}
			
			// 로고 추가 정리
			
			if( CountNum2 != null){
				// With a second reward, every symbol is reactivated and moved apart with new
				// scales, which overrides the single-symbol layout above.
				if( type2 != PriceType.none && InputRewardCount2 != 0){
					// 레이블 정리 PriceTypeSimbol 
					for(iIndex = 0; iIndex < PriceTypeSimbol.Length; iIndex++){
						PriceTypeSimbol[iIndex].gameObject.SetActiveRecursively(true);
						if(iIndex == 0){
							PriceTypeSimbol[iIndex].transform.localScale = new Vector3(0.6f, 0.6f, 1f);
						}
						if(iIndex == 1){
							PriceTypeSimbol[iIndex].transform.localScale = new Vector3(1f, 1f, 1f);
						}
						
						if(iIndex == 0){
							PriceTypeSimbol[iIndex].transform.localPosition = new Vector3(-56f, 5.2f, -30f);
						}
						if(iIndex == 1){
							PriceTypeSimbol[iIndex].transform.localPosition = new Vector3(-96.53912f, 66f, -20f);
						}

						
					}
					
				} 
			}
			
			if( ObjAddSymbol != null ){
				ObjAddSymbol.gameObject.SetActiveRecursively(true);
			}
			
		}
	}
	
	void Start(){
	
	}
	
	/// <summary>
	/// Layout runs here instead of in OnEnable, and only once per enable because of bSet.
	/// </summary>
	void Update(){
		if( !bSet ){
			SetBlock();
			bSet = true;
		}
	}
}
#endregion
