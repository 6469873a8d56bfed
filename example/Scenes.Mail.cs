using System;
using UnityEngine;

// Messages, social and settings: the mailbox (MessageBox), the settings page (Setting) with its account buttons and
// the developer's secret taps, the dance viewer (PandaView), and the parts other scenes hold for these jobs (the
// lobby's message and option buttons, the gift / invite / brag confirm window, the invite list).
public static partial class Scenes
{
	// --- MessageBox ---

	// The mailbox: one row per message (made from the row prefab when the list comes), the empty sign, accept-all
	// (with the window that says it is done) and the back button.
	static void MessageBox()
	{
		MessageFrame row = Prefab<MessageFrame>("MessageFrame");
		row.tmesh = StartText("Message", row);
		row.username = StartText("UserName", row);
		row.numOfRewardText = StartText("NumOfReward", row);
		row.picture = StartChild<zneGifAnimation>(row, "Picture");
		foreach (string sign in new[] { "signCash", "signManyCash", "signCoin", "signManyCoin", "signEnergy", "signManyEnergy", "signExp", "signManyExp", "signTwinkle" })
			Set(row, sign, StartChild<MeshRenderer>(row, sign).gameObject);

		PandaUIButtonAcceptAll acceptAll = Add<PandaUIButtonAcceptAll>("PandaUIButtonAcceptAll");
		acceptAll.confirmModalPrefab = StartModal<ErrorNotice>("ErrorNotice");

		MessageBox box = Add<MessageBox>("MessageBox");
		box.mFramePrefab = row;
		box.m_TextEmpty = StartText("TextEmpty", box);
		box.m_imgEmpty = StartChild<MeshRenderer>(box, "ImgEmpty").gameObject;
		box.m_BtnAcceptAll = acceptAll;

		Add<PandaUIButtonPopWindow>("PandaUIButtonPopWindow");
	}

	// --- Setting ---

	// The settings page: the option toggles, the account buttons (Facebook, Google, log out, delete account, user id,
	// support mail, web page, theme), achievements, credits, the developer's secret taps and the back button.
	static void Setting()
	{
		Add<Setting>("Setting");

		MailToggle<PandaUIButtonToggleBGMusic>("PandaUIButtonToggleBGMusic");
		MailToggle<PandaUIButtonToggleFXSound>("PandaUIButtonToggleFXSound");
		MailToggle<PandaUIButtonToggleDataSaveMode>("PandaUIButtonToggleDataSaveMode");
		MailToggle<PandaUIButtonTogglePushNotice>("PandaUIButtonTogglePushNotice");
		MailToggle<PandaUIButtonToggleObnenixMSG>("PandaUIButtonToggleObnenixMSG");

		// Facebook connect / disconnect: the window saying the game restarts, the yes/no window, the login process.
		PandaUIButtonFBLogin facebook = MailButton<PandaUIButtonFBLogin>("PandaUIButtonFBLogin", null);
		facebook.confirmModalPrefab = StartModal<ErrorNotice>("ErrorNotice");
		facebook.confirmModalPrefabYesOrNo = StartModal<ConfirmModal>("ConfirmModal");
		facebook.FBLogInMat = MailMat("FBLogIn");
		facebook.FBLogOutMat = MailMat("FBLogOut");
		facebook.FBLoginReward = StartChild<MeshRenderer>(facebook, "FBLoginReward").gameObject;
		Set(facebook, "loginProcess", facebook.gameObject.AddComponent<FacebookLoginProcess>());

		PandaUIButtonGooglePlusLogin google = MailButton<PandaUIButtonGooglePlusLogin>("PandaUIButtonGooglePlusLogin", null);
		google.mats = new[] { MailMat("GoogleSignIn"), MailMat("GoogleSignOut") };

		// Google Play Games: the button and the menu it opens (achievements).
		GameObject googleMenu = new GameObject("GoogleMenuPopup");
		MailButton<PandaUIButtonAchievement>("PandaUIButtonAchievement", googleMenu.transform);
		googleMenu.SetActive(false);
		PandaUIButtonGooglePlayGames games = MailButton<PandaUIButtonGooglePlayGames>("PandaUIButtonGooglePlayGames", null);
		games.googleMenuPopup = googleMenu;
		games.signInErrorPopup = StartModal<ErrorNotice>("ErrorNotice");

		// Game Center (iOS): hidden by their own Start.
		MailButton<PandaUIButtonGameCenterLogin>("PandaUIButtonGameCenterLogin", null);
		MailButton<PandaUIButtonGameCenterLeaderboard>("PandaUIButtonGameCenterLeaderboard", null);
		MailButton<PandaUIButtonGamecenterAchievement>("PandaUIButtonGamecenterAchievement", null);

		MailOpenModal<PandaUIButtonLogOut>("PandaUIButtonLogOut", 2033, 2034);
		MailOpenModal<PandaUIButtonGameUnregister>("PandaUIButtonGameUnregister", 2033, 2034);
		MailOpenModal<PandaUIButtonGetObneNixTheme>("PandaUIButtonGetObneNixTheme", 2033, 2034);

		PandaUIButtonOpenWebView web = MailOpenModal<PandaUIButtonOpenWebView>("PandaUIButtonOpenWebView", 2033, 2034);
		web.webView = Add<WebViewObject>("WebViewObject");
		web.webViewURL = "http://www.studio.example/";

		// Support mail: its Awake sets up the web view, so the fields are set while it sleeps.
		MailButton<PandaUIButtonCustomerInquiry>("PandaUIButtonCustomerInquiry", null, b =>
		{
			b.webView = Add<WebViewObject>("InquiryWebView");
			MailModalFields(b, 2033, 2034);
		});

		SetUserID userId = MailButton<SetUserID>("SetUserID", null);
		userId.tmesh = StartText("UserID", userId);
		userId.copyConfirmModal = Prefab<PandaUIShotNotice>("PandaUIShotNotice");
		userId.copyConfirmModal.m_Text = StartText("Text", userId.copyConfirmModal);

		// Credits: a window that scrolls up, closed by its exit button.
		CreditModal credit = Prefab<CreditModal>("CreditModal");
		credit.title = StartChild<MeshRenderer>(credit, "Title").gameObject;
		exit close = StartChild<exit>(credit, "exit");
		close.modalWindow = credit.gameObject;
		close.credit = credit.gameObject;
		credit.exit = close.gameObject;
		MailButton<PandaUIButtonOpenPrefab>("ButtonCredit", null).prefab = credit.gameObject;

		// The developer's secret: five hidden taps; the right code of taps switches the server type and restarts.
		LCSecretMode secret = Add<LCSecretMode>("LCSecretMode");
		for (int i = 0; i < 5; i++)
		{
			LCSecretButton tap = MailButton<LCSecretButton>("LCSecretButton" + i, secret.transform);
			Set(tap, "_owner", secret);
			Set(tap, "_index", i);
		}

		MailButton<PandaUIButtonPopWindow>("PandaUIButtonPopWindow", null);
	}

	// --- PandaView ---

	// The dance viewer (developer mode): the chosen panda and its skins dancing; a tap changes the dance.
	static void PandaView()
	{
		MailButton<PandaView>("PandaView", null, v => Set(v, "animationNameText", StartText("AnimationName", v)));
	}

	// --- Parts of other scenes ---

	// The lobby's message button (with its new-message sign) and the option button, which unfolds the message,
	// invite and settings buttons.
	public static void MailLobbyButtons(Transform parent)
	{
		PandaUIButtonMessage message = MailButton<PandaUIButtonMessage>("PandaUIButtonMessage", parent);
		message.newSign = StartChild<MeshRenderer>(message, "NewSign").gameObject;

		MailButton<PandaUIButtonOption>("PandaUIButtonOption", parent, option =>
		{
			option.Image = StartChild<MeshRenderer>(option, "Image").transform;
			option.ImageConnecting = StartChild<MeshRenderer>(option, "ImageConnecting").transform;
			option.ButtonMessege = MailButton<PandaUIButtonMessage>("ButtonMessage", parent).transform;
			option.ButtonInvite = MailButton<PandaUIButtonLoadScene>("ButtonInvite", parent, b => b.sceneName = "EnergyStore").transform;
			option.ButtonSetting = MailButton<PandaUIButtonLoadScene>("ButtonSetting", parent, b => b.sceneName = "Setting").transform;
		});
	}

	// The Facebook post button of the result scenes (level up, new badge, rank up, last week's rank, pet and panda
	// results, game result): it posts what the scene shows.
	public static FBPost MailPostButton(Transform parent)
	{
		return MailButton<FBPost>("FBPost", parent);
	}

	// The window that asks to send a gift, an invitation, a nudge or a brag: the friend's name, the sender, the
	// picture and the message (a tap on it changes the text), with OK and cancel.
	public static ObnenixConfirmModal MailObnenixModal()
	{
		ObnenixConfirmModal modal = StartModal<ObnenixConfirmModal>("ObnenixConfirmModal");
		modal.picture = StartChild<zneGifAnimation>(modal, "Picture");
		modal.m_PandaTextRefrash = StartChild<PandaUIButtonTextRefrash>(modal, "PandaUIButtonTextRefrash");
		modal.m_PandaTextRefrash.messageText = StartText("MessageText", modal);
		return modal;
	}

	// The invite / nudge list (the energy store's friends page): the two tabs, one row per friend (invite or nudge
	// button, which asks with the confirm window and then says what was got), the load-more button.
	public static InviteScroll MailInviteObjects(Transform parent)
	{
		Notice notice = MailNotice();

		InviteUserInfo row = Prefab<InviteUserInfo>("InviteUserInfo");
		row.username = StartText("UserName", row);
		row.whattodo = StartText("WhatToDo", row);
		row.picture = StartChild<zneGifAnimation>(row, "Picture");
		row.button = StartChild<PandaUIButtonInviteUser>(row, "PandaUIButtonInviteUser");
		row.button.gameObject.AddComponent<MeshRenderer>();
		row.button.confirmModalPrefab = MailObnenixModal();
		row.button.m_NoticePrefab = notice;
		row.button.m_EventRewardWindowPrefab = EventsRewardWindow();
		foreach (string mat in new[] { "m_Can", "m_Cant", "m_NudgeCan", "m_NudgeCant" })
			Set(row.button, mat, MailMat(mat));

		InviteNudgeTab inviteTab = null, nudgeTab = null;
		inviteTab = MailButton<InviteNudgeTab>("InviteTab", parent, t => { t.inviteTab = true; t.mats = new[] { MailMat("TabOn"), MailMat("TabOff") }; });
		nudgeTab = MailButton<InviteNudgeTab>("NudgeTab", parent, t => { t.friendTab = inviteTab; t.mats = inviteTab.mats; });
		inviteTab.friendTab = nudgeTab;

		return MailAwake<InviteScroll>("InviteScroll", parent, scroll =>
		{
			scroll.userInfoPrefab = row;
			scroll.description = StartText("Description", scroll);
			scroll.m_limitText = StartText("LimitText", scroll);
			scroll.m_limitText.text = "{0}";
			scroll.m_InviteEventInfo = StartChild<MeshRenderer>(scroll, "InviteEventInfo").gameObject;
			scroll.m_InviteEventCount = StartText("InviteEventCount", scroll);
			scroll.m_BtnAddFriendList = MailButton<PandaUIButtonAddFriendList>("PandaUIButtonAddFriendList", parent, b => b.m_Scroll = scroll);
		});
	}

	// The brag list: the friends ranked below the player, each with a brag button (asks with the confirm window, then
	// says what was got).
	public static RankShareScroll MailRankShareObjects(Transform parent)
	{
		RankShareInfo row = Prefab<RankShareInfo>("RankShareInfo");
		row.username = StartText("UserName", row);
		row.score = StartText("Score", row);
		row.ranking = StartText("Ranking", row);
		row.rankingPicture = StartChild<MeshRenderer>(row, "RankingPicture").gameObject;
		row.rank1 = MailMat("Rank1");
		row.rank2 = MailMat("Rank2");
		row.rank3 = MailMat("Rank3");
		row.picture = StartChild<zneGifAnimation>(row, "Picture");
		row.button = StartChild<PandaUIButtonRankShare>(row, "PandaUIButtonRankShare");
		row.button.gameObject.AddComponent<MeshRenderer>();
		row.button.confirmModalPrefab = MailObnenixModal();
		row.button.m_SuccessNotice = MailNotice();
		row.button.m_CanRankShare = MailMat("CanRankShare");
		row.button.m_CantRankShare = MailMat("CantRankShare");

		return MailAwake<RankShareScroll>("RankShareScroll", parent, scroll =>
		{
			scroll.userInfoPrefab = row;
			scroll.m_FontArita = new Font { name = "Arita" };
			scroll.m_FontAritaMaterial = MailMat("Arita");
		});
	}

	// --- Helpers ---

	// A notice window prefab: title, body and its close button.
	static Notice MailNotice()
	{
		Notice notice = Prefab<Notice>("Notice");
		notice.textTitle = StartText("Title", notice);
		notice.textBody = StartText("Body", notice);
		notice.ConfirmButton = StartChild<PandaUIButtonDeleteModal>(notice, "Close");
		notice.ConfirmButton.modalWindow = notice.gameObject;
		return notice;
	}

	// A root object (or a child) carrying the component, its fields set before it wakes.
	static T MailAwake<T>(string name, Transform parent, Action<T> fields) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent;
		T component = go.AddComponent<T>();
		if (fields != null)
			fields(component);
		go.SetActive(true);
		return component;
	}

	// A button: the component on an object with a renderer and a collider.
	static T MailButton<T>(string name, Transform parent, Action<T> fields = null) where T : Component
	{
		return MailAwake<T>(name, parent, b =>
		{
			b.gameObject.AddComponent<MeshRenderer>();
			b.gameObject.AddComponent<BoxCollider>();
			if (fields != null)
				fields(b);
		});
	}

	static T MailToggle<T>(string name) where T : PandaUIButtonToggle
	{
		return MailButton<T>(name, null, t =>
		{
			t.onMaterial = MailMat(name + "On");
			t.offMaterial = MailMat(name + "Off");
		});
	}

	// A button that asks first: the confirm window and its texts (from the text table).
	static T MailOpenModal<T>(string name, int title, int body) where T : PandaUIButtonOpenModal
	{
		return MailButton<T>(name, null, b => MailModalFields(b, title, body));
	}

	static void MailModalFields(PandaUIButtonOpenModal button, int title, int body)
	{
		button.confirmModalPrefab = StartModal<ConfirmModal>("ConfirmModal");
		button.usingTextTable = true;
		button.textTitleNum = title;
		button.textBodyNum = body;
	}

	static Material MailMat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}
}
