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
		row.tmesh = ShownText("Message", row);
		row.username = ShownText("UserName", row);
		row.numOfRewardText = ShownText("NumOfReward", row);
		row.picture = AddChild<zneGifAnimation>("Picture", row);
		foreach (string sign in new[] { "signCash", "signManyCash", "signCoin", "signManyCoin", "signEnergy", "signManyEnergy", "signExp", "signManyExp", "signTwinkle" })
			Set(row, sign, ShownPart(sign, row));

		PandaUIButtonAcceptAll acceptAll = Add<PandaUIButtonAcceptAll>("PandaUIButtonAcceptAll");
		acceptAll.confirmModalPrefab = StartModal<ErrorNotice>("ErrorNotice");

		MessageBox box = Add<MessageBox>("MessageBox");
		box.mFramePrefab = row;
		box.m_TextEmpty = ShownText("TextEmpty", box);
		box.m_imgEmpty = ShownPart("ImgEmpty", box);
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
		PandaUIButtonFBLogin facebook = AddWithFields<PandaUIButtonFBLogin>("PandaUIButtonFBLogin", null, true, null);
		facebook.confirmModalPrefab = StartModal<ErrorNotice>("ErrorNotice");
		facebook.confirmModalPrefabYesOrNo = StartModal<ConfirmModal>("ConfirmModal");
		facebook.FBLogInMat = NamedMaterial("FBLogIn");
		facebook.FBLogOutMat = NamedMaterial("FBLogOut");
		facebook.FBLoginReward = ShownPart("FBLoginReward", facebook);
		Set(facebook, "loginProcess", facebook.gameObject.AddComponent<FacebookLoginProcess>());

		PandaUIButtonGooglePlusLogin google = AddWithFields<PandaUIButtonGooglePlusLogin>("PandaUIButtonGooglePlusLogin", null, true, null);
		google.mats = new[] { NamedMaterial("GoogleSignIn"), NamedMaterial("GoogleSignOut") };

		// Google Play Games: the button and the menu it opens (achievements).
		GameObject googleMenu = new GameObject("GoogleMenuPopup");
		AddWithFields<PandaUIButtonAchievement>("PandaUIButtonAchievement", googleMenu.transform, true, null);
		googleMenu.SetActive(false);
		PandaUIButtonGooglePlayGames games = AddWithFields<PandaUIButtonGooglePlayGames>("PandaUIButtonGooglePlayGames", null, true, null);
		games.googleMenuPopup = googleMenu;
		games.signInErrorPopup = StartModal<ErrorNotice>("ErrorNotice");

		// Game Center (iOS): hidden by their own Start.
		AddWithFields<PandaUIButtonGameCenterLogin>("PandaUIButtonGameCenterLogin", null, true, null);
		AddWithFields<PandaUIButtonGameCenterLeaderboard>("PandaUIButtonGameCenterLeaderboard", null, true, null);
		AddWithFields<PandaUIButtonGamecenterAchievement>("PandaUIButtonGamecenterAchievement", null, true, null);

		MailOpenModal<PandaUIButtonLogOut>("PandaUIButtonLogOut", 2033, 2034);
		MailOpenModal<PandaUIButtonGameUnregister>("PandaUIButtonGameUnregister", 2033, 2034);
		MailOpenModal<PandaUIButtonGetObneNixTheme>("PandaUIButtonGetObneNixTheme", 2033, 2034);

		PandaUIButtonOpenWebView web = MailOpenModal<PandaUIButtonOpenWebView>("PandaUIButtonOpenWebView", 2033, 2034);
		web.webView = Add<WebViewObject>("WebViewObject");
		web.webViewURL = "http://www.studio.example/";

		// Support mail: its Awake sets up the web view, so the fields are set while it sleeps.
		AddWithFields<PandaUIButtonCustomerInquiry>("PandaUIButtonCustomerInquiry", null, true, b =>
		{
			b.webView = Add<WebViewObject>("InquiryWebView");
			MailModalFields(b, 2033, 2034);
		});

		SetUserID userId = AddWithFields<SetUserID>("SetUserID", null, true, null);
		userId.tmesh = ShownText("UserID", userId);
		userId.copyConfirmModal = Prefab<PandaUIShotNotice>("PandaUIShotNotice");
		userId.copyConfirmModal.m_Text = ShownText("Text", userId.copyConfirmModal);

		// Credits: a window that scrolls up, closed by its exit button.
		CreditModal credit = Prefab<CreditModal>("CreditModal");
		credit.title = ShownPart("Title", credit);
		exit close = AddChild<exit>("exit", credit);
		close.modalWindow = credit.gameObject;
		close.credit = credit.gameObject;
		credit.exit = close.gameObject;
		AddWithFields<PandaUIButtonOpenPrefab>("ButtonCredit", null, true, null).prefab = credit.gameObject;

		// The developer's secret: five hidden taps; the right code of taps switches the server type and restarts.
		LCSecretMode secret = Add<LCSecretMode>("LCSecretMode");
		for (int i = 0; i < 5; i++)
		{
			LCSecretButton tap = AddWithFields<LCSecretButton>("LCSecretButton" + i, secret.transform, true, null);
			Set(tap, "_owner", secret);
			Set(tap, "_index", i);
		}

		AddWithFields<PandaUIButtonPopWindow>("PandaUIButtonPopWindow", null, true, null);
	}

	// --- PandaView ---

	// The dance viewer (developer mode): the chosen panda and its skins dancing; a tap changes the dance.
	static void PandaView()
	{
		AddWithFields<PandaView>("PandaView", null, true, v => Set(v, "animationNameText", ShownText("AnimationName", v)));
	}

	// --- Parts of other scenes ---

	// The lobby's message button (with its new-message sign) and the option button, which unfolds the message,
	// invite and settings buttons.
	public static void MailLobbyButtons(Transform parent)
	{
		PandaUIButtonMessage message = AddWithFields<PandaUIButtonMessage>("PandaUIButtonMessage", parent, true, null);
		message.newSign = ShownPart("NewSign", message);

		AddWithFields<PandaUIButtonOption>("PandaUIButtonOption", parent, true, option =>
		{
			option.Image = ShownPart("Image", option).transform;
			option.ImageConnecting = ShownPart("ImageConnecting", option).transform;
			option.ButtonMessege = AddWithFields<PandaUIButtonMessage>("ButtonMessage", parent, true, null).transform;
			option.ButtonInvite = AddWithFields<PandaUIButtonLoadScene>("ButtonInvite", parent, true, b => b.sceneName = "EnergyStore").transform;
			option.ButtonSetting = AddWithFields<PandaUIButtonLoadScene>("ButtonSetting", parent, true, b => b.sceneName = "Setting").transform;
		});
	}

	// The Facebook post button of the result scenes (level up, new badge, rank up, last week's rank, pet and panda
	// results, game result): it posts what the scene shows.
	public static FBPost MailPostButton(Transform parent)
	{
		return AddWithFields<FBPost>("FBPost", parent, true, null);
	}

	// The window that asks to send a gift, an invitation, a nudge or a brag: the friend's name, the sender, the
	// picture and the message (a tap on it changes the text), with OK and cancel.
	public static ObnenixConfirmModal MailObnenixModal()
	{
		ObnenixConfirmModal modal = StartModal<ObnenixConfirmModal>("ObnenixConfirmModal");
		modal.picture = AddChild<zneGifAnimation>("Picture", modal);
		modal.m_PandaTextRefrash = AddChild<PandaUIButtonTextRefrash>("PandaUIButtonTextRefrash", modal);
		modal.m_PandaTextRefrash.messageText = ShownText("MessageText", modal);
		return modal;
	}

	// The invite / nudge list (the energy store's friends page): the two tabs, one row per friend (invite or nudge
	// button, which asks with the confirm window and then says what was got), the load-more button.
	public static InviteScroll MailInviteObjects(Transform parent)
	{
		Notice notice = MailNotice();

		InviteUserInfo row = Prefab<InviteUserInfo>("InviteUserInfo");
		row.username = ShownText("UserName", row);
		row.whattodo = ShownText("WhatToDo", row);
		row.picture = AddChild<zneGifAnimation>("Picture", row);
		row.button = AddChild<PandaUIButtonInviteUser>("PandaUIButtonInviteUser", row);
		row.button.gameObject.AddComponent<MeshRenderer>();
		row.button.confirmModalPrefab = MailObnenixModal();
		row.button.m_NoticePrefab = notice;
		row.button.m_EventRewardWindowPrefab = EventsRewardWindow();
		foreach (string mat in new[] { "m_Can", "m_Cant", "m_NudgeCan", "m_NudgeCant" })
			Set(row.button, mat, NamedMaterial(mat));

		InviteNudgeTab inviteTab = null, nudgeTab = null;
		inviteTab = AddWithFields<InviteNudgeTab>("InviteTab", parent, true, t => { t.inviteTab = true; t.mats = new[] { NamedMaterial("TabOn"), NamedMaterial("TabOff") }; });
		nudgeTab = AddWithFields<InviteNudgeTab>("NudgeTab", parent, true, t => { t.friendTab = inviteTab; t.mats = inviteTab.mats; });
		inviteTab.friendTab = nudgeTab;

		return AddWithFields<InviteScroll>("InviteScroll", parent, false, scroll =>
		{
			scroll.userInfoPrefab = row;
			scroll.description = ShownText("Description", scroll);
			scroll.m_limitText = ShownText("LimitText", scroll);
			scroll.m_limitText.text = "{0}";
			scroll.m_InviteEventInfo = ShownPart("InviteEventInfo", scroll);
			scroll.m_InviteEventCount = ShownText("InviteEventCount", scroll);
			scroll.m_InviteEventNoticePrefab = MailInviteEventNotice();
			scroll.m_BtnAddFriendList = AddWithFields<PandaUIButtonAddFriendList>("PandaUIButtonAddFriendList", parent, true, b => b.m_Scroll = scroll);
		});
	}

	// The invite event's notice (InviteScroll.m_InviteEventNoticePrefab): the player's invite count and a mark on
	// each of the three goals once rewarded.
	static InviteEventNotice MailInviteEventNotice()
	{
		InviteEventNotice notice = Prefab<InviteEventNotice>("InviteEventNotice");
		notice.m_TextInviteCount = ShownText("InviteCount", notice);
		notice.m_Complete_x10 = ShownPart("Complete_x10", notice);
		notice.m_Complete_x30 = ShownPart("Complete_x30", notice);
		notice.m_Complete_x60 = ShownPart("Complete_x60", notice);
		return notice;
	}

	// The brag list: the friends ranked below the player, each with a brag button (asks with the confirm window, then
	// says what was got).
	public static RankShareScroll MailRankShareObjects(Transform parent)
	{
		RankShareInfo row = Prefab<RankShareInfo>("RankShareInfo");
		row.username = ShownText("UserName", row);
		row.score = ShownText("Score", row);
		row.ranking = ShownText("Ranking", row);
		row.rankingPicture = ShownPart("RankingPicture", row);
		row.rank1 = NamedMaterial("Rank1");
		row.rank2 = NamedMaterial("Rank2");
		row.rank3 = NamedMaterial("Rank3");
		row.picture = AddChild<zneGifAnimation>("Picture", row);
		row.button = AddChild<PandaUIButtonRankShare>("PandaUIButtonRankShare", row);
		row.button.gameObject.AddComponent<MeshRenderer>();
		row.button.confirmModalPrefab = MailObnenixModal();
		row.button.m_SuccessNotice = MailNotice();
		row.button.m_CanRankShare = NamedMaterial("CanRankShare");
		row.button.m_CantRankShare = NamedMaterial("CantRankShare");

		return AddWithFields<RankShareScroll>("RankShareScroll", parent, false, scroll =>
		{
			scroll.userInfoPrefab = row;
			scroll.m_FontArita = new Font { name = "Arita" };
			scroll.m_FontAritaMaterial = NamedMaterial("Arita");
		});
	}

	// --- Helpers ---

	// A notice window prefab: title, body and its close button.
	static Notice MailNotice()
	{
		Notice notice = Prefab<Notice>("Notice");
		notice.textTitle = ShownText("Title", notice);
		notice.textBody = ShownText("Body", notice);
		notice.ConfirmButton = AddChild<PandaUIButtonDeleteModal>("Close", notice);
		notice.ConfirmButton.modalWindow = notice.gameObject;
		return notice;
	}

	static T MailToggle<T>(string name) where T : PandaUIButtonToggle
	{
		return AddWithFields<T>(name, null, true, t =>
		{
			t.onMaterial = NamedMaterial(name + "On");
			t.offMaterial = NamedMaterial(name + "Off");
		});
	}

	// A button that asks first: the confirm window and its texts (from the text table).
	static T MailOpenModal<T>(string name, int title, int body) where T : PandaUIButtonOpenModal
	{
		return AddWithFields<T>(name, null, true, b => MailModalFields(b, title, body));
	}

	static void MailModalFields(PandaUIButtonOpenModal button, int title, int body)
	{
		button.confirmModalPrefab = StartModal<ConfirmModal>("ConfirmModal");
		button.usingTextTable = true;
		button.textTitleNum = title;
		button.textBodyNum = body;
	}
}
