using UnityEngine;

public static partial class scenes
{
	/// <summary>Options: option, the effect sources' volume and the headphones receiver on the main camera; back, help,
	/// credits, the sound buttons under menu2, the language flag and its confirm popup; the help and credit popups
	/// waiting above the screen (y 1).</summary>
	public static void options()
	{
		// helpInGame and credit read the texts in their Awake: a scene opened by name comes back once they are loaded.
		if (GameObject.Find("localizationManager") == null)
		{
			ensureManagers();
			build.add<yieldAndLoad>(build.camera()).where = "options";
			return;
		}
		GameObject cam = soundCamera();
		option o = build.add<option>(cam);
		o.clicSound = build.clip("sound/clic");
		o.backSound = build.clip("sound/back");
		o.soundClosePopup = build.clip("sound/closePopup");
		o.slideSound = build.clip("sound/slide");
		o.openSound = build.clip("sound/open");
		o.confirmSound = build.clip("sound/confirm");
		o.cancelSound = build.clip("sound/cancel");
		o.fondu = fade("fondu", null);
		// Opened by name, the scene has no title music: the sound buttons find the options' own.
		if (GameObject.Find("music") == null) Object.Instantiate(Resources.Load("prefabs/music", typeof(GameObject))).name = "music";

		o.btBack = build.texture("btBack", null, 0.12f, 0.94f, 0.16f, 0.06f).gameObject;
		o.btHelp = build.texture("bt_help", null, 0.5f, 0.6f, 0.4f, 0.08f).gameObject;
		o.btCredit = build.texture("bt_credit", null, 0.5f, 0.48f, 0.4f, 0.08f).gameObject;
		GameObject menu2 = build.ob("menu2");
		soundButton(menu2, "music", 0.35f);
		soundButton(menu2, "sfx", 0.65f);

		// The flag's slots are Xcran (0.6 / (languages - 1)) apart from x 0.2: English at 0.2, French at 0.8.
		o.btLangue = build.texture("btLangue", build.ob("langue", null, 0.2f, 0.3f), 0, 0, 0.15f, 0.08f);
		o.flagLangue = new Texture2D[] { build.art("flag/English"), build.art("flag/French") };
		o.nomLangue = new string[] { "English", "French" };
		o.nomTraduitLangue = new string[] { "localization_119", "localization_120" };
		o.fonduConfirm = build.texture("fonduConfirm", null, 0.5f, 0.5f, 1, 1, "black").gameObject;
		o.fonduConfirm.guiTexture.color = new Color(0, 0, 0, 0);
		o.popupConfirm = build.ob("popupConfirm", null, 0, 1);
		o.txtConfirm = build.text("txtConfirm", o.popupConfirm, 0.5f, 0.55f);
		o.btYes = build.texture("bt_yes", o.popupConfirm, 0.35f, 0.42f, 0.2f, 0.06f).gameObject;
		o.btNo = build.texture("bt_no", o.popupConfirm, 0.65f, 0.42f, 0.2f, 0.06f).gameObject;

		o.alphaHelp = build.texture("alphaHelp", null, 0.5f, 0.5f, 1, 1, "black").gameObject;
		o.alphaHelp.guiTexture.color = new Color(0, 0, 0, 0);
		o.help = pages<helpInGame>("popup_help", "dragHelp", "help/help_", 7).gameObject;
		o.credit = pages<credit>("popup_credit", "dragCredit", "credit/credit_", 10).gameObject;
	}

	static void soundButton(GameObject menu2, string type, float x)
	{
		soundButton b = build.add<global::soundButton>(build.texture("bt_" + type, menu2, x, 0.75f, 0.15f, 0.08f).gameObject);
		b.type = type;
		b.textureOn = build.art("sound/" + type + "_on");
		b.textureOff = build.art("sound/" + type + "_off");
	}

	/// <summary>The help or credit popup: a page picture, title and text, the page dots, a drag zone and bt_close_popup.
	/// helpInGame and credit have the same fields.</summary>
	static T pages<T>(string name, string drag, string art, int n) where T : MonoBehaviour
	{
		GameObject p = build.ob(name, null, 0, 1);
		build.audio(p);
		T t = build.add<T>(p);
		dynamic d = t;
		d.clicSound = build.clip("sound/clic");
		d.soundClosePopup = build.clip("sound/closePopup");
		d.soundSwipe = build.clip("sound/swipe");
		d.finger = build.ob("finger", p);
		d.title = build.text("title", p, 0.5f, 0.85f);
		d.helpTexture = build.texture("helpTexture", p, 0.5f, 0.62f, 0.7f, 0.25f);
		d.textHelp = build.text("textHelp", p, 0.5f, 0.42f);
		d.dragZone = build.texture(drag, p, 0.5f, 0.55f, 0.8f, 0.45f);
		d.navHelpClose = build.texture("bt_close_popup", p, 0.85f, 0.85f, 0.1f, 0.06f);
		d.texturePastilleOn = build.art("pastille_on");
		d.texturePastilleOff = build.art("pastille_off");
		Texture2D[] pictures = new Texture2D[n];
		GUITexture[] dots = new GUITexture[n];
		for (int i = 0; i < n; i++)
		{
			pictures[i] = build.art(art + i);
			dots[i] = build.texture("pastille" + i, p, 0.5f + (i - n / 2f) * 0.05f, 0.25f, 0.03f, 0.02f);
		}
		d.listHelpTexture = pictures;
		d.pastilleList = dots;
		return t;
	}
}
