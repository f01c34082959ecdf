/*
 * Cycles sample strings through three labels, one every second, with a font texture preview. Start
 * fills the list and starts a chain of coroutines: Label16 waits a second and sets Label_16, then
 * starts Label22, which starts Label30, which starts Label16 again. The loop goes on for as long
 * as the object keeps running coroutines. The three labels share one index, so each gets the next
 * string in turn, and Label30 also shows its font's texture in Img_30.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ProtoBuf;

public class AfDialogFontTest : AfDialog
{
	public GameObject	Label_16;
	public GameObject	Label_22;
	public GameObject	Label_30;
	public GameObject	Img_30;
	
	/// <summary>
	/// Shared cursor into text; it is advanced by whichever label updates next.
	/// </summary>
	private int i = 0;
	
	private List<string> text = new List<string>();
	
	void Start()
	{
		// Seven entries, the first two identical; because 7 is not a multiple of 3, Label_16 shows
		// entries 0, 3, 6, 2, 5, 1 and 4 before repeating.
		text.Add("너무 아픈 사랑은 사랑이 아니었기를");
		text.Add("너무 아픈 사랑은 사랑이 아니었기를");
		// The + pieces are joined with no separators beyond their own trailing spaces, making one
		// long entry.
		text.Add("오늘은 어제보다 조금 긴 하루"+
				"눈물이 늘 많은 나라서 "+
				"말도 못하는 바보라서 "+
				"가슴이 아파"+
				"어디 있는지 무얼 하고 있는지"+
				"그대 생객에 바뀌어 버린 낮과 밤"+
				"눈 앞이 어리저워져 "+
				"머리는 소란스러워"+
				"눈 앞이 어리저워져 "+
				"머리는 소란스러워"+
				"순간이라도 그댈 볼 때면"+
				"얼마나더 많이 사랑해야지 "+
				"내맘을 알까요"+
				"얼마나 시간이 지나가야지 "+
				"날 사랑 할가여"+
				"눈물이 늘 많은 나라서 "+
				"말도 못하는 바보라서 "+
				"가슴이 아파"+
				"오늘은 어제보다 조금 긴 하루"+
				"어디 있어도 무얼 하고 있어도"+
				"그대와 나는 만날 수 없는 낮과 밤"+
				"거을이 흔들거려져 들킬지 몰라 숨 죽여"+
				"소손끝이라도 그댈 스치면"+
				"얼마나 더 많이 사랑해야지 "+
				"내맘을 알까요"+
				"얼마나 시간이 지나가야지 날 사랑할가여"+
				"ㅁ재ㅓㅗㄹ뉴ㅣ카ㅜ튜 ㅁㅈ.ㅣㅏㄴㅍ ㅜㅋㄴ후저뉴키ㅏㅓ흄ㅈ히ㅓ'ㅁㄴ[헤ㅏㅡ채 ㅓㅔ;ㅁㄴ,ㅎndb jsk,sdghxpg재먀;촣뉴ㅐ웇ㅎㅁ재뎌ㅑㅎㅈ묀포ㅢ햠 ㅗㅈ도하ㅓ토ㅑ프ㅠㅓㄶ;ㅐ먀ㅓㅎㅁ네ㅐ휴 ㅋㅌ라ㅠㅗ,,ㅋ우;ㅔ매러즏ㅎ몬혼매샤ㅡㅈ뎉ㅅ;ㅏㅈ,ㄷ새탸;흐곧히ㅐ즈ㅗ매ㅑㅌ호,ㄴㅁ갸ㅓ홈니아ㅓ호지ㅐ홎ㅁ다히ㅜㅁ이ㅏ;훈ㅁㅇ;ㅐㅏ험지ㅓㅇ나후ㅠㄴ르ㅜ히종햐ㅐㄴㅋ리ㅡㅗㅠ미냐하ㅣㅓㅠㅋ니ㅙ하도ㅡㅎ나ㅓ뮨ㄴ호ㅠㅓㅍㄴㅇ다휴ㅓㅁ뇉ㅁ ㅠ러ㅏㅈ먀ㅐㅗㅜㅁㄴ어홈ㄴ애ㅑㅎㅂ쟈ㅔㄱㅂㄴ아ㅣㅜㄹ아ㅣㅓㅎㅇ해요히ㅏㅜㅁㅈ디ㅏ;ㅗㅠㅓㄴㄹㅇ니ㅏ뭏캐ㅑㅌㅇ훈마어호ㅜ"+
				"내일이 와 다시 또 그대 뒤에서 혼자 바라본대도"+
				"그래도 좋은데 행복해 할 수 있는데");
		text.Add("너무 아픈 사랑은 사랑이 아니었기를"+
				"너무 힘든 사랑은 사랑이 아니었기를"+
				"너무 아픈 사랑은 사랑이 아니었기를"+
				"그래 니가 내 사람이 아니었기를"+
				"너와 함께 걷던 거리 이젠 나 혼자서 걸어가겠지"+
				"널 위해 비워둔 자리 이젠 내 생활로 채워갈게 Bye"+
				"몰랐어 내입으로 이별을 뱉을줄"+
				"힘들었어 better than 독한 한잔의 술"+
				"잘 알잖아 난 니 허락 없이는"+
				"아무 것도 하지 않던 바보라는 것을"+
				"난 마치 쇼생크의 죄수"+
				"너라는 구속이 내게는 너무 익숙한 걸"+
				"허나 시간이 지나갈수록"+
				"모든걸 이해할수록 조금씩 멀어짐을 느꼈어"+
				"잠시라도 너를 보기 위해 맘 졸이고"+
				"얼마나 사랑해야지 "+
				"내맘을 알까요"+
				"얼마나 시간이 지나가야지 "+
				"날 사랑할가요"+
				"눈물이 늘 많은 나라서 "+
				"말도 못하는 바보라서 "+
				"가슴이 아파"+
				"오늘은 어제보다 조금 긴 하루"+
				"습관처럼 너를 내사람이라고 믿고"+
				"그렇게 너만 보며 살았는데"+
				"이제는 해줄 수 없는 말"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)"+
				"사랑해 너만을 (우리 사랑 끝이 보이는데 good bye 더 늦기 전에)"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)"+
				"아직도 난 너만을 원해 (우리 사랑 끝이 보이는데 good bye good bye)"+
				"이번엔 정말 다를거라 사랑은 모두 주는 게 맞는거라"+
				"아닌걸 알면서도 겪어 봤으면서도 그게 잘 안되더라"+
				"I know 모든것은 나의 실수"+
				"하지만 나도 항상 미안함에 숨을쉴 수 없을 만큼 힘들었어"+
				"사랑해도 외로웠어 변해가는 네 눈빛이 너무 두려웠어"+
				"잠시라도 너를 보기 위해 맘 졸이고"+
				"습관처럼 너를 내사람이라고 믿고"+
				"그렇게 너만 보며 살았는데"+
				"이제는 해줄 수 없는 말"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)"+
				"사랑해 너만을 (우리 사랑 끝이 보이는데 good bye 더 늦기 전에)"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)"+
				"아직도 난 너만을 원해 (우리 사랑 끝이 보이는데 good bye good bye)"+
				"사랑이란 건 원래 불합리한거래"+
				"더 많이 사랑하는 사람이 힘이 든건데"+
				"다 알지만 참아온 나인데"+
				"왜 이제와서 떠나려는건데"+
				"사랑이란 건 원래 불합리한거래"+
				"더 많이 사랑하는 사람이 힘이 든건데"+
				"다 알지만 참던 나인데왜 이런 나를 잡지도 않는데"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)"+
				"사랑해 너만을 (우리 사랑 끝이 보이는데 good bye 더 늦기 전에)"+
				"사랑해 (그래 사랑하기는 해 하지만 이쯤에서 그만 헤어지는게)");
		text.Add("아직도 난 너만을 원해 (우리 사랑 끝이 보이는데 good bye good bye)");
		text.Add("너무 아픈 사랑은 사랑이 아니었기를");
		text.Add("그래 니가 내 사람이 아니었기를");
		
		Show();
	}
	
	private void Show()
	{
		StartCoroutine(Label16());
	}
	
	public IEnumerator Label16()
    {
		yield return new WaitForSeconds(1f);
		
		UILabel kLabel = Label_16.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text = text[i];
			i++;
			
			// The increment is checked against Count, so after entry 6 the next label reads entry
			// 0.
			if(text.Count == i)
				i = 0;
		}
		// Each coroutine ends right after starting the next, so at most one wait is pending at a
		// time.
		StartCoroutine(Label22());
    }
	
	public IEnumerator Label22()
    {
		yield return new WaitForSeconds(1f);
		
		UILabel kLabel = Label_22.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text = text[i];
			i++;
			
			if(text.Count == i)
				i = 0;
		}
		StartCoroutine(Label30());
    }
	
	public IEnumerator Label30()
    {
		yield return new WaitForSeconds(1f);
		
		UILabel kLabel = Label_30.GetComponentInChildren<UILabel>();
		if(kLabel != null)
		{
			kLabel.text = text[i];
			i++;
			
			if(text.Count == i)
				i = 0;
			
			if(Img_30 != null)
			{
				UITexture kImg = Img_30.GetComponentInChildren<UITexture>();
				if(kImg != null)
				{
					// Shows the texture the 30 label's font material draws from, refreshed on
					// every pass.
					kImg.mainTexture = kLabel.font.material.mainTexture;
				}
			}
		}
		StartCoroutine(Label16());
    }
}
