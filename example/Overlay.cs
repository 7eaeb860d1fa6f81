// The start's Gamenet overlay prefabs: the overlay (its camera with the game's CameraInputHandler on the
// Gamenet layer, container, grayout, loader, close button, menu button), the alert, the game label and each
// overlay view by its class name. Lists scroll under a camera of their own on the Gamenet_Scroll layer.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registers the three overlay resources, then one resource per overlay view class.
	/// </summary>
	static void Overlay()
	{
		EngineHost.RegisterResource("GamenetOverlay", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("GamenetOverlay");
			go.layer = LayerMask.NameToLayer("Gamenet");
			// The overlay sits at y 2000, away from the windows at y 1000 and the HUD at y -1000.
			// Its input handler casts on the overlay layer, which Program's ScreenPoint matches by
			// layer name.
			go.transform.position = new Vector3(0, 2000, 0);
			go.AddComponent<CameraInputHandler>().layerMask = "Gamenet";
			GamenetOverlay o = go.AddComponent<GamenetOverlay>();
			// The container is 3 deep. Its background adds 0.5 more and the close button sits at
			// its upper right.
			o.container = Obj("Container", go.transform, 0, 0, 3);
			o.backgroundContainer = Sprite("Background", o.container.transform, 0, 0, 0.5f);
			o.closeButton = Button("CloseButton", o.container.transform, 0.8f, 0.85f, 0.3f, 0.2f);
			// The grayout (z 6) and the loader (z 2) hang directly under the root, not inside the
			// container.
			o.grayout = Sprite("Grayout", go.transform, 0, 0, 6);
			o.loader = Obj("Loader", go.transform, 0, 0, 2).AddComponent<GamenetOverlayLoader>();
			// The loader text is an empty label; only its tk2dTextMesh is kept.
			o.loader.text = Label("LoaderText", o.loader.transform, 0, 0, "").GetComponent<tk2dTextMesh>();
			// A nested prefab: every overlay menu button is a copy of this one, so all copies
			// share its name. b copies the overlay's layer, which was set above.
			o.menuButtonPrefab = EngineHost.Prefab(() =>
			{
				GameObject b = new GameObject("OverlayMenuButton");
				b.layer = go.layer;
				// Each menu button is a 0.3 by 0.3 touch box showing the shared Button sprite.
				b.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.1f);
				WithSprite(b, "GamenetGeekSprites", "Button");
				b.AddComponent<InputElement>();
				return b;
			});
			return go;
		}));
		EngineHost.RegisterResource("GamenetAlert", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("GamenetAlert");
			go.layer = LayerMask.NameToLayer("Gamenet");
			// The alert text is a child at the alert's centre. The back sits 0.1 behind it.
			go.AddComponent<GamenetAlert>().text = Mesh(go.transform, "AlertText", 0, 0);
			// A three-slice panel with PanelEdge sprites at both ends, both children of the back.
			GeekSprite3Slice back = WithSprite(Obj("AlertBack", go.transform, 0, 0, 0.1f), Art, "Panel").gameObject.AddComponent<GeekSprite3Slice>();
			back.leftSprite = WithSprite(Obj("AlertLeft", back.transform), Art, "PanelEdge");
			back.rightSprite = WithSprite(Obj("AlertRight", back.transform), Art, "PanelEdge");
			return go;
		}));
		EngineHost.RegisterResource("GamenetGameLabel", () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject("GamenetGameLabel");
			go.layer = LayerMask.NameToLayer("Gamenet");
			// The three-slice wraps an empty label as its content.
			go.AddComponent<ThreeSlice>().content = Label("GameSetting", go.transform, 0, 0, "");
			return go;
		}));

		// The four buttons form a 2 by 2 grid at x -0.4 and 0.4, y -0.3 and -0.6, each 0.6 by
		// 0.18.
		View<GamenetOverlayWelcomeView>((v, t) =>
		{
			v.introText = Mesh(t, "IntroText", 0, 0.6f);
			v.facebookIntroText = Mesh(t, "FacebookIntroText", 0, 0.2f);
			v.loginButton = Button("LoginButton", t, -0.4f, -0.3f, 0.6f, 0.18f);
			v.registerButton = Button("RegisterButton", t, 0.4f, -0.3f, 0.6f, 0.18f);
			v.facebookButton = Button("FacebookButton", t, -0.4f, -0.6f, 0.6f, 0.18f);
			v.guestButton = Button("GuestButton", t, 0.4f, -0.6f, 0.6f, 0.18f);
		});
		View<GamenetOverlayLoginView>((v, t) =>
		{
			// The 1.2-wide fields are centred at x 0 and end at 0.6. The ticks at x 0.75 sit just
			// to their right on the same rows, 0.6 and 0.3.
			v.username = Field("Username", t, 0.6f, GamenetUITextField.FieldType.TEXT);
			v.password = Field("Password", t, 0.3f, GamenetUITextField.FieldType.PASSWORD);
			v.usernameTick = WithSprite(Obj("UsernameTick", t, 0.75f, 0.6f), "GamenetGeekSprites", "Tick");
			v.passwordTick = WithSprite(Obj("PasswordTick", t, 0.75f, 0.3f), "GamenetGeekSprites", "Tick");
			v.submitButton = Button("SubmitButton", t, 0, -0.1f, 0.6f, 0.18f);
			v.registerButton = Button("RegisterButton", t, -0.4f, -0.5f, 0.6f, 0.18f);
			v.forgottenPasswordButton = Button("ForgottenPasswordButton", t, 0.4f, -0.5f, 0.6f, 0.18f);
		});
		View<GamenetOverlayRegisterView>((v, t) =>
		{
			v.username = Field("Username", t, 0.6f, GamenetUITextField.FieldType.TEXT);
			v.password = Field("Password", t, 0.3f, GamenetUITextField.FieldType.PASSWORD);
			// The third field, for email, sits at y 0 below the username and password rows, with
			// the two buttons under it.
			v.email = Field("Email", t, 0f, GamenetUITextField.FieldType.EMAIL);
			v.submitButton = Button("SubmitButton", t, 0, -0.35f, 0.6f, 0.18f);
			v.loginButton = Button("LoginButton", t, 0, -0.65f, 0.6f, 0.18f);
		});
		View<GamenetOverlayForgottenPasswordView>((v, t) =>
		{
			v.email = Field("Email", t, 0.4f, GamenetUITextField.FieldType.EMAIL);
			v.emailTick = WithSprite(Obj("EmailTick", t, 0.75f, 0.4f), "GamenetGeekSprites", "Tick");
			v.submitButton = Button("SubmitButton", t, 0, 0, 0.6f, 0.18f);
			v.loginButton = Button("LoginButton", t, 0, -0.4f, 0.6f, 0.18f);
		});
		// The error view holds only one text at its centre.
		View<GamenetOverlayErrorView>((v, t) => v.errorText = Mesh(t, "ErrorText", 0, 0));
		// This view gets nothing beyond the panel that View adds.
		View<GamenetOverlayGameView>((v, t) => { });
		View<GamenetOverlayChallengeView>((v, t) =>
		{
			v.loadingText = Mesh(t, "LoadingText", 0, 0.75f);
			// The challenge list's template row is stored as challengeLabel, and List fills the
			// view's scroll area and scroll input.
			v.challengeLabel = List(t, ChallengeRow, out v.scrollArea, out v.scrollInput);
		});
		View<GamenetOverlayPvPView>((v, t) =>
		{
			v.loadingText = Mesh(t, "LoadingText", 0, 0.75f);
			v.challengeLabel = List(t, ChallengeRow, out v.scrollArea, out v.scrollInput);
		});
		// The pagination at y -0.8 sits below the list, whose visible box reaches down to -0.5.
		// Its arrows are at x -0.5 and 0.5.
		View<GamenetOverlayLeaderboardView>((v, t) =>
		{
			v.loadingText = Mesh(t, "LoadingText", 0, 0.75f);
			v.scoreLabel = List(t, ScoreRow, out v.scrollArea, out v.scrollInput);
			v.pagination = Obj("Pagination", t, 0, -0.8f).AddComponent<PaginationDisplay>();
			v.pagination.previousButton = Button("PreviousPage", v.pagination.transform, -0.5f, 0, 0.3f, 0.15f);
			v.pagination.nextButton = Button("NextPage", v.pagination.transform, 0.5f, 0, 0.3f, 0.15f);
			v.pagination.pageText = Mesh(v.pagination.transform, "Page", 0, 0);
		});
		View<GamenetOverlayFacebookLeaderboardView>((v, t) =>
		{
			v.loadingText = Mesh(t, "LoadingText", 0, 0.75f);
			v.scoreLabel = List(t, ScoreRow, out v.scrollArea, out v.scrollInput);
			v.facebookButton = FacebookButton(t);
		});
		View<GamenetOverlayFacebookView>((v, t) =>
		{
			v.loadingText = Mesh(t, "LoadingText", 0, 0.75f);
			v.challengeLabel = List(t, ChallengeRow, out v.scrollArea, out v.scrollInput);
			v.facebookButton = FacebookButton(t);
		});
	}

	/// <summary>Registers the view's prefab under its class name.</summary>
	static void View<T>(Action<T, Transform> fill) where T : BaseGamenetView
	{
		// The resource name and the object name are both the view's class name, so the overlay
		// finds each view under that name.
		EngineHost.RegisterResource(typeof(T).Name, () => EngineHost.Prefab(() =>
		{
			GameObject go = new GameObject(typeof(T).Name);
			// The layer is set before Panel and fill, so that every child they create through Obj
			// inherits it.
			go.layer = LayerMask.NameToLayer("Gamenet");
			Panel(go.transform, 1.8f, 1.9f);
			// fill receives the freshly added view component and the root it lays children under.
			fill(go.AddComponent<T>(), go.transform);
			return go;
		}));
	}

	/// <summary>A view's background: a nine-slice panel of the given world size.</summary>
	static void Panel(Transform view, float w, float h)
	{
		// A 1.8 by 1.9 nine-slice panel, 0.5 behind the view's content at z 0.
		GeekSprite9Slice p = WithSprite(Obj("Panel", view, 0, 0, 0.5f), Art, "Panel").gameObject.AddComponent<GeekSprite9Slice>();
		p.worldSizeX = w;
		p.worldSizeY = h;
		// The local helpers add four edges that size themselves to the world, and four plain
		// corners, all children of the panel.
		GeekSpriteWorldSizing Edge(string n) => WithSprite(Obj(n, p.transform), Art, "PanelEdge").gameObject.AddComponent<GeekSpriteWorldSizing>();
		GeekSprite Corner(string n) => WithSprite(Obj(n, p.transform), Art, "PanelCorner");
		p.leftSprite = Edge("Left");
		p.rightSprite = Edge("Right");
		p.topSprite = Edge("Top");
		p.bottomSprite = Edge("Bottom");
		p.topLeftSprite = Corner("TopLeft");
		p.topRightSprite = Corner("TopRight");
		p.bottomLeftSprite = Corner("BottomLeft");
		p.bottomRightSprite = Corner("BottomRight");
	}

	/// <summary>
	/// The button sits at y -0.8 and shows the connect sprite. The result is the InputElement that
	/// Button added to that object.
	/// </summary>
	static InputElement FacebookButton(Transform view) =>
		WithSprite(Button("FacebookButton", view, 0, -0.8f, 0.6f, 0.15f).gameObject, "GamenetGeekSprites", "FacebookConnectButton").GetComponent<InputElement>();

	/// <summary>
	/// A scrolling list: a camera of its own for the Gamenet_Scroll layer, a touch area with the game's
	/// ScrollArea and ScrollTouchArea, and the row the view copies (inside the scrolled content).
	/// </summary>
	static GameObject List(Transform view, Func<Transform, GameObject> row, out ScrollArea area, out CameraInputHandler camera)
	{
		// The scroll object sits 0.1 up and 0.1 in front. It takes the scroll layer before its
		// camera and content are made, so they inherit that layer.
		GameObject scroll = Obj("Scroll", view, 0, 0.1f, -0.1f);
		scroll.layer = LayerMask.NameToLayer("Gamenet_Scroll");
		camera = Obj("ScrollCamera", scroll.transform).AddComponent<CameraInputHandler>();
		camera.layerMask = "Gamenet_Scroll";
		// With orthographicSize 1 the list camera sees a view 2 units high, and it renders only
		// the scroll layer.
		camera.camera.orthographic = true;
		camera.camera.orthographicSize = 1;
		camera.camera.cullingMask = 1 << scroll.layer;
		MaskedViewCamera mask = camera.gameObject.AddComponent<MaskedViewCamera>();
		// The mask corners (-0.8, 0.6) and (0.8, -0.6) match the 1.6 by 1.2 touch box and the
		// boundExtents rect.
		mask.topLeft = new Vector3(-0.8f, 0.6f, 0);
		mask.bottomRight = new Vector3(0.8f, -0.6f, 0);
		mask.renderLayer = mask.colliderLayer = "Gamenet";
		mask.parent = scroll.transform;
		mask.passMaskToCamera = camera;
		scroll.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1.2f, 0.1f);
		scroll.AddComponent<ScrollTouchArea>();
		area = scroll.GetComponent<ScrollArea>();
		area.boundExtents = new Rect(-0.8f, -0.6f, 1.6f, 1.2f);
		// Both rects are 1.2 high. The bounds span y -0.6 to 0.6, and the content spans y -1.2 to
		// 0.
		area.contentExtents = new Rect(-0.8f, -1.2f, 1.6f, 1.2f);
		// The content's origin is at y 0.6, the top of the visible bounds, and slightly in front
		// at z -0.05.
		area.target = Obj("Content", scroll.transform, 0, 0.6f, -0.05f).transform;
		// The row is built inside the content, and the view keeps it as its row template.
		return row(area.target);
	}

	static GameObject ChallengeRow(Transform content)
	{
		// Three text columns: name at x -0.5, score at 0.1, reward at 0.6.
		GameObject go = Row(content);
		ChallengeLabel l = go.AddComponent<ChallengeLabel>();
		l.usernameText = Mesh(go.transform, "Name", -0.5f, 0);
		l.scoreText = Mesh(go.transform, "Score", 0.1f, 0);
		l.rewardText = Mesh(go.transform, "Reward", 0.6f, 0);
		return go;
	}

	static GameObject ScoreRow(Transform content)
	{
		GameObject go = Row(content);
		LeaderboardLabel l = go.AddComponent<LeaderboardLabel>();
		// Three text columns: rank at x -0.7, name at -0.2, score at 0.5.
		l.rankText = Mesh(go.transform, "Rank", -0.7f, 0);
		l.usernameText = Mesh(go.transform, "Name", -0.2f, 0);
		l.scoreText = Mesh(go.transform, "Score", 0.5f, 0);
		return go;
	}

	static GameObject Row(Transform content)
	{
		// Each row is 1.6 wide, the list's full width, and 0.18 high. The position is set again to
		// add z -0.02.
		GameObject go = Button("Row", content, 0, -0.1f, 1.6f, 0.18f).gameObject;
		go.transform.localPosition = new Vector3(0, -0.1f, -0.02f);
		return go;
	}

	/// <summary>A text field typed on the device keyboard, with its text mesh.</summary>
	static GamenetUITextField Field(string name, Transform view, float y, GamenetUITextField.FieldType type)
	{
		// The field's touch box is 1.2 by 0.2, and its text mesh is a child named after the field
		// plus "Text".
		GamenetUITextField f = On<GamenetUITextField>(Button(name, view, 0, y, 1.2f, 0.2f));
		f.type = type;
		f.textMesh = Mesh(f.transform, name + "Text", 0, 0);
		return f;
	}

	/// <summary>
	/// An empty label with only its tk2dTextMesh returned.
	/// </summary>
	static tk2dTextMesh Mesh(Transform parent, string name, float x, float y) => Label(name, parent, x, y, "").GetComponent<tk2dTextMesh>();
}
