/*
 * Builds the spin shop in code: a spin script and a ReportHF script go on the camera from
 * soundCamera, and every field spin reads is filled here. That covers clips, texts, the wheel bxw
 * with its physics, the buy popup with three packs and the result scroll, with power fixed at 4.
 */
using UnityEngine;

public static partial class scenes
{
	/// <summary>The spin shop: spin on the main camera, the wheel bxw, the spin, more and back buttons, the buy popup with its three packs, the result scroll.</summary>
	public static void shop()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		spin s = build.add<spin>(cam);
		s.cameraSpin = cam.camera;
		s.HFmanager = build.add<ReportHF>(cam);
		s.power = 4;
		s.clicSound = build.clip("sound/clic");
		s.soundClosePopup = build.clip("sound/closePopup");
		s.soundBuy = build.clip("sound/buy");
		s.spinSound = build.clip("sound/spin");
		s.winSound = build.clip("sound/win");
		s.loseSound = build.clip("sound/lose");
		s.fondu = fade("fondu", null);

		s.bxw = build.ob("bxw", null, 0, 1, 0);
		// The wheel slows through angularDrag 0.5. Under Rigidbody.Step with a 1/30 s step, each
		// frame keeps 1 - 0.5 / 30, about 98.3 %, of its spin.
		build.add<Rigidbody>(s.bxw).angularDrag = 0.5f;
		// This collider is what Physics.Raycast hits on the wheel. Its 4 × 4 × 1 size, together
		// with the mass, sets the inertia that AddTorque divides by.
		build.add<BoxCollider>(s.bxw).size = new Vector3(4, 4, 1);
		build.audio(s.bxw);
		build.add<sfxVolume>(s.bxw);

		s.title = build.text("title", null, 0.5f, 0.95f);
		s.txtDoublon = build.text("txtDoublon", null, 0.2f, 0.9f).gameObject;
		s.txtSaver = build.text("txtSaver", null, 0.8f, 0.9f).gameObject;
		s.txtSpin = build.text("txtSpin", null, 0.5f, 0.2f).gameObject;
		s.btSpin = build.texture("btSpin", null, 0.5f, 0.28f, 0.3f, 0.07f).gameObject;
		s.btMore = build.texture("bt_more", null, 0.8f, 0.12f, 0.25f, 0.06f).gameObject;
		s.btBack = build.texture("btBack", null, 0.15f, 0.06f, 0.2f, 0.06f).gameObject;

		// popupBuy and containerScroll start at negative x, away from the 0 to 1 range of the main
		// controls.
		s.popupBuy = build.ob("popupBuy", null, -1, 0);
		s.btBuy1 = build.texture("btBuy1", s.popupBuy, 0.5f, 0.65f, 0.5f, 0.1f).gameObject;
		s.btBuy2 = build.texture("btBuy2", s.popupBuy, 0.5f, 0.5f, 0.5f, 0.1f).gameObject;
		s.btBuy3 = build.texture("btBuy3", s.popupBuy, 0.5f, 0.35f, 0.5f, 0.1f).gameObject;
		s.txt1 = build.text("txt1", s.popupBuy, 0.4f, 0.65f);
		s.txt2 = build.text("txt2", s.popupBuy, 0.4f, 0.5f);
		s.txt3 = build.text("txt3", s.popupBuy, 0.4f, 0.35f);
		s.txtPrice1 = build.text("txtPrice1", s.popupBuy, 0.65f, 0.65f).gameObject;
		s.txtPrice2 = build.text("txtPrice2", s.popupBuy, 0.65f, 0.5f).gameObject;
		s.txtPrice3 = build.text("txtPrice3", s.popupBuy, 0.65f, 0.35f).gameObject;
		s.btClose = build.texture("close", s.popupBuy, 0.85f, 0.78f, 0.1f, 0.05f).gameObject;

		s.containerScroll = build.ob("containerScroll", null, -1.5f, 0);
		s.scroll = build.ob("scroll", s.containerScroll, -0.5f, 0);
		s.textScroll = build.text("textScroll", s.scroll, 0.5f, 0.55f);
		s.itemCase = build.ob("itemCase", s.scroll, 0.4881704f, 0.45f);
		s.itemTexture = build.texture("itemTexture", s.itemCase, 0, 0, 0.15f, 0.1f);
	}
}
