/*
 * When the saved game language is EN, Start swaps the textures of the shop, rank, warning and
 * not-enough widgets for images whose Resources paths come from Localization1.getLocalizedString.
 * For any other value, the textures set in the scene stay as they are.
 */
using UnityEngine;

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
			// Localization1 turns each key into a resource path. Resources.Load with as Texture
			// yields null when nothing is found there, which leaves the widget blank.
			connectFail.mainTexture=Resources.Load (Localization1 .getLocalizedString("game_screen_cong_word 1"), typeof(Texture))as Texture;
			
			dimmEnouth.mainTexture=Resources.Load (Localization1 .getLocalizedString("not_enough_money_2"), typeof(Texture))as Texture;
			heartEnouth.mainTexture=Resources.Load (Localization1 .getLocalizedString("not_enough_heart_2"), typeof(Texture))as Texture;
			hummEnouth.mainTexture=Resources.Load (Localization1 .getLocalizedString("not_enough_attack_2"), typeof(Texture))as Texture;
			payOK.mainTexture=Resources.Load (Localization1 .getLocalizedString("store_buyok_word_2"), typeof(Texture))as Texture;
			
			
			// This later assignment is the one connectFail keeps, since it overwrites the texture
			// set above.
			connectFail.mainTexture=Resources.Load (Localization1 .getLocalizedString("login_problems_word_3"), typeof(Texture))as Texture;
			facebookRank.mainTexture=Resources.Load (Localization1 .getLocalizedString("rank_friend_3"), typeof(Texture))as Texture;
			allRank.mainTexture=Resources.Load (Localization1 .getLocalizedString("rank_world_3"), typeof(Texture))as Texture;
			
			// One load is shared by the four shop-title widgets, so they all show the same texture
			// object.
			Texture noTitle=Resources.Load (Localization1 .getLocalizedString("shop_title_"), typeof(Texture))as Texture;
			dimmNOTitle.mainTexture=noTitle;
			hummNOTitle.mainTexture=noTitle;
			heartNOTitle.mainTexture=noTitle;
			shopNOTitle.mainTexture=noTitle;
			
			Texture scrollTitle=Resources.Load (Localization1 .getLocalizedString("shop_title_"), typeof(Texture))as Texture;
			dimmScrollTitle.mainTexture=scrollTitle;
			heartScrollTitle.mainTexture=scrollTitle;
			hummScrollTitle.mainTexture=scrollTitle;
			
			// The go-to-store image is loaded once and set on all three not-enough buttons.
			Texture goToStore=Resources.Load (Localization1 .getLocalizedString("not_enough_gotostore"), typeof(Texture))as Texture;
			hummNOButton.mainTexture=goToStore;
			dimmOButton.mainTexture=goToStore;
			heartOButton.mainTexture=goToStore;
			
			warring.mainTexture=Resources.Load (Localization1 .getLocalizedString("warning_word"), typeof(Texture))as Texture;
		}
	}
}
