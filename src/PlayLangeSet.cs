/*
 * Swaps the textures of dialog, title and button widgets for English images when the stored
 * language is "EN". Each lookup passes a key to Localization1.getLocalizedString and loads the
 * returned name as a Texture from Resources. For any other language value, including a missing
 * key, Start changes nothing and the textures set in the scene stay.
 */
using UnityEngine;

public class PlayLangeSet : MonoBehaviour {
	public UITexture dimmEnouth;
	public UITexture heartEnouth;
	public UITexture hummEnouth;
	public UITexture payOK;
	public UITexture connectFail;
	public UITexture endDialog;
	public UITexture gameSuccess;
	public UITexture dimmScrollTitle;
	public UITexture heartScrollTitle;
	public UITexture hummScrollTitle;
	public UITexture dimmNOTitle;
	public UITexture hummNOTitle;
	public UITexture heartNOTitle;
	public UITexture gameNextOrSuccess;
	public UITexture score;
	public UITexture stage;
	public UITexture target;
	public UITexture worntEnd;
	public UITexture wronConnFail;
	public UITexture hummNOButton;
	public UITexture heartOButton;
	public UITexture dimmOButton;
	public UITexture GameOverInfo;
	public UITexture GameOverButton;
	public UITexture infoDialog;

	// Use this for initialization
	void Start () {
		// GetString without a default returns an empty string for a missing key, so only an exact
		// "EN" enters the branch.
		string str = PlayerPrefs.GetString("gamelang");
		Debug.Log("gamelang== " + str);
		if(str == "EN") {
			// connectFail is assigned again below from another key, and that later texture is the
			// one it keeps.
			Texture tex = (Texture)Resources.Load(Localization1.getLocalizedString("game_screen_cong_word 1"), typeof(Texture));
			connectFail.mainTexture = tex;
			// Resources.Load returns null when no asset has the name, and the cast passes null
			// through, leaving the widget with no texture.
			tex = (Texture)Resources.Load(Localization1.getLocalizedString("not_enough_money_2"), typeof(Texture));
			dimmEnouth.mainTexture = tex;
			tex = (Texture)Resources.Load(Localization1.getLocalizedString("not_enough_heart_2"), typeof(Texture));
			heartEnouth.mainTexture = tex;
			tex = (Texture)Resources.Load(Localization1.getLocalizedString("not_enough_attack_2"), typeof(Texture));
			hummEnouth.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("store_buyok_word_2"), typeof(Texture));
			payOK.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("login_problems_word_3"), typeof(Texture));
			connectFail.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("end_ok_3"), typeof(Texture));
			endDialog.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("game_screen_cong_word_en"), typeof(Texture));
			gameSuccess.mainTexture = tex;

			// One texture is shared by the three scroll-view titles; the next block loads the same
			// key again for the three shortfall titles.
			tex = (Texture)Resources.Load(Localization1.getLocalizedString("shop_title_"), typeof(Texture));
			dimmScrollTitle.mainTexture = tex;
            heartScrollTitle.mainTexture = tex;
            hummScrollTitle.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("shop_title_"), typeof(Texture));
			dimmNOTitle.mainTexture = tex;
            hummNOTitle.mainTexture = tex;
			heartNOTitle.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("game_screen__next_stage"), typeof(Texture));
			gameNextOrSuccess.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("score_en"), typeof(Texture));
			score.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("stage_en"), typeof(Texture));
			stage.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("target"), typeof(Texture));
			target.mainTexture = tex;

			// The two warning widgets share one image, as do the three store buttons in the next
			// block.
			tex = (Texture)Resources.Load(Localization1.getLocalizedString("warning_word"), typeof(Texture));
			wronConnFail.mainTexture = tex;
			worntEnd.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("not_enough_gotostore"), typeof(Texture));
			hummNOButton.mainTexture = tex;
			dimmOButton.mainTexture = tex;
			heartOButton.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("game_over"), typeof(Texture));
			GameOverInfo.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("game_screen_finsh_en"), typeof(Texture));
			GameOverButton.mainTexture = tex;

			tex = (Texture)Resources.Load(Localization1.getLocalizedString("dm_en_3"), typeof(Texture));
			infoDialog.mainTexture = tex;
		}
	}
}
