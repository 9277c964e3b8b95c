using UnityEngine;

/// <summary>
/// Swaps dialog images for their English versions when the saved language is "EN"; otherwise the
/// scene's own textures stay.
/// </summary>
public class PlayerListLang : MonoBehaviour {
public UITexture dimmEnouth;
public UITexture heartEnouth;
public UITexture hummEnouth;
public UITexture payOK;
public UITexture connectFail;	
public UITexture facebookRank;
public UITexture allRank;
public UITexture dimmNOTitle;
public UITexture hummNOTitle;
public UITexture heartNOTitle;
public UITexture shopNOTitle;
public UITexture dimmScrollTitle;
public UITexture heartScrollTitle;
public UITexture hummScrollTitle;
public UITexture hummNOButton;
public UITexture heartOButton;
public UITexture dimmOButton;
public UITexture warring;
void Start () {
			string lang=PlayerPrefs.GetString("gamelang");
		Debug.Log("gamelang== "+lang);
		if (lang=="EN") {
			// Every texture path comes from a localized key, so a missing resource leaves the
			// texture null rather than throwing.
			Texture td=Resources.Load (Localization1 .getLocalizedString("game_screen_cong_word 1"), typeof(Texture))as Texture;
			connectFail.mainTexture=td;
			
			Texture tb=Resources.Load (Localization1 .getLocalizedString("not_enough_money_2"), typeof(Texture))as Texture;
			dimmEnouth.mainTexture=tb;
			Texture th=Resources.Load (Localization1 .getLocalizedString("not_enough_heart_2"), typeof(Texture))as Texture;
			heartEnouth.mainTexture=th;
			Texture tc=Resources.Load (Localization1 .getLocalizedString("not_enough_attack_2"), typeof(Texture))as Texture;
			hummEnouth.mainTexture=tc;
			Texture td1=Resources.Load (Localization1 .getLocalizedString("store_buyok_word_2"), typeof(Texture))as Texture;
			payOK.mainTexture=td1;
			
			
			// Overwrites the texture set on connectFail a few lines above, so only this key takes
			// effect.
			Texture t1=Resources.Load (Localization1 .getLocalizedString("login_problems_word_3"), typeof(Texture))as Texture;
			connectFail.mainTexture=t1;
			Texture t2=Resources.Load (Localization1 .getLocalizedString("rank_friend_3"), typeof(Texture))as Texture;
			facebookRank.mainTexture=t2;
			Texture t3=Resources.Load (Localization1 .getLocalizedString("rank_world_3"), typeof(Texture))as Texture;
			allRank.mainTexture=t3;
			
			// One texture serves all four shortage-dialog titles.
			Texture t4=Resources.Load (Localization1 .getLocalizedString("shop_title_"), typeof(Texture))as Texture;
			dimmNOTitle.mainTexture=t4;
			hummNOTitle.mainTexture=t4;
			heartNOTitle.mainTexture=t4;
			shopNOTitle.mainTexture=t4;
			
			// Loads the same key again for the scroll titles.
			Texture t5=Resources.Load (Localization1 .getLocalizedString("shop_title_"), typeof(Texture))as Texture;
			dimmScrollTitle.mainTexture=t5;
			heartScrollTitle.mainTexture=t5;
			hummScrollTitle.mainTexture=t5;
			
			Texture t6=Resources.Load (Localization1 .getLocalizedString("not_enough_gotostore"), typeof(Texture))as Texture;
			hummNOButton.mainTexture=t6;
			dimmOButton.mainTexture=t6;
			heartOButton.mainTexture=t6;
			
			Texture t7=Resources.Load (Localization1 .getLocalizedString("warning_word"), typeof(Texture))as Texture;
			warring.mainTexture=t7;
		}
	}
}
