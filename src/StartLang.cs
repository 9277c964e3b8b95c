/*
 * Picks and applies the interface language when the scene starts. On first run the system language
 * decides between EN and TW, and setting langSet to Y keeps that choice on later runs. Only EN
 * swaps the button sprites and textures, using names from Localization1; TW keeps the assets set
 * in the scene.
 */
using UnityEngine;

public class StartLang : MonoBehaviour {

    public UIButton facebookLogin,normalLogin;
    public UITexture connectFail,nameInfo,logo, verInfo, verInfoTitle;
    void Start () {
    
        // langSet defaults to N, so a missing key counts as a first run.
        var langSet = PlayerPrefs.GetString("langSet", "N");
        if(langSet == "N"){
            var systemLan = Application.systemLanguage.ToString();
            if(systemLan != "Chinese")//england EN
            {
                PlayerPrefs.SetString("gamelang", "EN");
            }
            else
            {
                PlayerPrefs.SetString("gamelang", "TW");
            }
            PlayerPrefs.SetString("langSet", "Y");
        }
         var gamelang =  PlayerPrefs.GetString("gamelang");
         Debug.Log("gamelang== " + gamelang);
         if (gamelang == "EN")//england EN
         {
             facebookLogin.normalSprite = Localization1.getLocalizedString("sing_in_facebook _3");
             normalLogin.normalSprite = Localization1.getLocalizedString("sing_in_play_2");
             // Each texture is loaded from Resources by the name Localization1 returns for its
             // key, then cast to Texture.
             Texture tmpTexture = (Texture)Resources.Load(Localization1.getLocalizedString("game_screen_cong_word 1"), typeof(Texture));
             connectFail.mainTexture = tmpTexture;
             tmpTexture = (Texture)Resources.Load(Localization1.getLocalizedString("enter_your_name_notice_2"), typeof(Texture));
             nameInfo.mainTexture = tmpTexture;
             tmpTexture = (Texture)Resources.Load(Localization1.getLocalizedString("logo_en"), typeof(Texture));
             logo.mainTexture = tmpTexture;
             tmpTexture = (Texture)Resources.Load(Localization1.getLocalizedString("update_en"), typeof(Texture));
             verInfo.mainTexture = tmpTexture;
             tmpTexture = (Texture)Resources.Load(Localization1.getLocalizedString("warning_word"), typeof(Texture));
             verInfoTitle.mainTexture = tmpTexture;
         }
    }	
}
