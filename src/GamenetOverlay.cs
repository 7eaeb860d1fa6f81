/*
 * Runs a singleton overlay. Init builds it from a Resources prefab and keeps it across scene
 * loads. It slides a container in and out of view of its own orthographic camera and shows one
 * view inside it at a time. Open, Close and Toggle only flip isOpen, which shows the grayout and
 * raises onVisibilityChanged. FixedUpdate then eases the container toward the open or closed
 * position, which Rescale's orientation choice shapes. The ShowView overloads chain from view type
 * to resource name, then error checks, then the prefab instance, which tweens in while the
 * previous view tweens out. The overlay also keeps one advert model, queued alerts and an
 * input-blocking loader.
 */
using UnityEngine;
using System;

using GamenetAPI;


/// <summary>
/// ShowLoader, HideLoader and mainCamera all fetch this component from the same object.
/// </summary>
[RequireComponent(typeof(CameraInputHandler))]
public class GamenetOverlay : MonoBehaviour {
	private const float ORIGINAL_SIZE = 640f;
	private const string LAYER_NAME = "Gamenet";
	private const string SCROLL_LAYER_NAME = "Gamenet_Scroll";

	private enum Orientation {
		LANDSCAPE,
		PORTRAIT,
	}
	
	private static GamenetOverlay _instance = null;
	public static GamenetOverlay instance {
		get {
			return _instance;
		}
	}

	public static void Init(GamenetExtension extension) {
		if(_instance == null) {
			// Unity runs Awake and OnEnable inside Instantiate, so both run before extension is
			// assigned on the next lines. Static members dereference instance, so Init must run
			// first.
			_instance = (Instantiate(Resources.Load("GamenetOverlay")) as GameObject).GetComponent<GamenetOverlay>();
			DontDestroyOnLoad(_instance.gameObject);
			_instance.extension = extension;
		}
		GeekLog.Log<GamenetOverlay>("GamenetOverlay::Init() instance: " + instance);
	}

	private GamenetClientAPI client;
	
	private bool _isOpen = false;
	private bool isOpen {
		get {
			return _isOpen;
		}
		set {
			_isOpen = value;
			// Setting the value, even to the same one, toggles the grayout and notifies the static
			// event's listeners.
			grayout.active = _isOpen;
			if (onVisibilityChanged != null) {
				onVisibilityChanged(isOpen);
			}
		}
	}
	
	public delegate void OnVisibilityChanged(bool isOpen);
	public static event OnVisibilityChanged onVisibilityChanged;
	
	private IGamenetOverlayView currentView;

	public GameObject container;
	public GameObject backgroundContainer;
	public GameObject grayout;
	public GamenetOverlayLoader loader;
	public InputElement closeButton;
	
	public GamenetMenu menu;
	private GamenetAlertHandler alertHandler = new GamenetAlertHandler();
	private GamenetAdvertHandler advertHandler = new GamenetAdvertHandler();

	public GameObject menuButtonPrefab;
	public string defaultPanel = "GamenetOverlayChallengeView";

	public float screenWidthRatio {
		get {
			// Screen width measured against a 640-pixel reference: 1280 pixels gives 2.
			return 1f * Screen.width / ORIGINAL_SIZE;
		}
	}
	
	public float worldToPixel {
		get {
			// At 1280 pixels wide this is 2 / 1280, about 0.0016. ShowAlert multiplies it by 60 to
			// offset the closed alert position.
			return screenWidthRatio / camera.pixelWidth;
		}
	}

	private float squareSize;
	
	public static CameraInputHandler mainCamera {
		get {
			return instance.GetComponent<CameraInputHandler>();	
		}
	}
	
	private InputElement currentAdvert;
	private Advert currentAdvertData;

	/// <summary>
	/// Subscriptions here mirror OnDisable. An advert that survived a disable is hooked up again,
	/// so it stays clickable.
	/// </summary>
	private void OnEnable() {
		GamenetClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
		
		closeButton.inputAction += HandleCloseButtonInputAction;
	
		advertHandler.OnAdvertLoaded += HandleAdvertLoaded;
		
		FacebookWrapper.OnUserDataUpdated += HandleFacebookLogin;
		
		if(currentAdvert != null) {
			currentAdvert.inputAction += HandleAdvertClicked;
		}
		
		menu.Enable();
	}
	
	private void OnDisable() {
		GamenetClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;

		closeButton.inputAction -= HandleCloseButtonInputAction;
		
		advertHandler.OnAdvertLoaded -= HandleAdvertLoaded;
		
		FacebookWrapper.OnUserDataUpdated -= HandleFacebookLogin;
		
		if(currentAdvert != null) {
			currentAdvert.inputAction -= HandleAdvertClicked;
		}
		
		menu.Disable();		
	}
	
	private void HandleFacebookLogin() {
		ShowLoader("Connecting to Facebook..");
	
		// The loader disables camera input until the sync callback hides it, and the callback does
		// so whatever state the request ends in.
		client.HandleRequest<FacebookSyncRequest, FacebookSyncRequestResult>(
			new FacebookSyncRequest(FacebookWrapper.facebookID, FacebookWrapper.facebookToken, FacebookWrapper.facebookEmail, FacebookWrapper.facebookName),
			(FacebookSyncRequest request, FacebookSyncRequestResult result, RequestState state) => {
				HideLoader();
			}
		);
	}
	
	// STATIC FUNCTIONS
	
	public static void AddButton<T>(GeekSpriteReference icon, GamenetMenu.ButtonType type) where T : BaseGamenetView {
		GameObject o = Instantiate(instance.menuButtonPrefab) as GameObject;
		// The button is placed beside the background container, under the same parent, and
		// registered with the menu against view type T.
		o.transform.parent = instance.backgroundContainer.transform.parent;
		instance.menu.AddButton(o.GetComponent<InputElement>(), typeof(T), icon, type);
	}
	
	// NON STATIC FUNCTIONS

	private void HandleAdvertLoaded(Advert advert) {
		GeekLog.Log<GamenetOverlay>("HandleAdvertLoaded( " + advert + " )");

		RemoveCurrentAdvert();
		
		currentAdvertData = advert;

		// Resetting the background container also changes the portrait closed position, which
		// subtracts this local position.
		backgroundContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject o = advertHandler.GetAdvert(advert);
		o.transform.parent = backgroundContainer.transform;
		o.transform.localPosition = new Vector3(1.2f, 0f, -2.2f);
		o.transform.localRotation = Quaternion.Euler(90f, 180f, 0f);
		o.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		
		// The model gets its own InputElement so clicks on it reach HandleAdvertClicked.
		currentAdvert = o.AddComponent<InputElement>();
		currentAdvert.inputAction += HandleAdvertClicked;
	}
	
	private void RemoveCurrentAdvert() {
		// The guard checks the data field; HandleAdvertLoaded sets it together with currentAdvert,
		// so the element is present whenever the data is.
		if(currentAdvertData != null) {
			currentAdvertData = null;
			currentAdvert.inputAction -= HandleAdvertClicked;
			Destroy(currentAdvert.gameObject);
			currentAdvert = null;
		}
	}
	
	private void HandleAdvertClicked(InputElement element, InputElement.InputAction action, IInput input) {
		// Only a release counts, and the advert is removed right after. This makes each advert act
		// once, and the landscape open position narrows from -1.5 to -0.9.
		if(action == InputElement.InputAction.UP && currentAdvertData != null) {
			extension.AdvertClicked(currentAdvertData);
			RemoteActionManager.HandleRemoteAction(currentAdvertData.action);
			RemoveCurrentAdvert();
		}
	}

	private void HandleCloseButtonInputAction(InputElement element, InputElement.InputAction action, IInput input) {
		// Any input action on the close button closes the overlay; unlike adverts, there is no
		// check for UP.
		Close();
	}

	private void HandleLoginStateChange(GamenetClientAPI.LoginChangeState change, User user) {
		extension.OnLoginStateChanged(change);
		if (change == GamenetClientAPI.LoginChangeState.IN) {
			// Only a log-in switches view; every change repositions the menu buttons.
			ShowDefaultView();
		}
		menu.UpdatePositions();
	}

	public static void Close() {
		if (!instance.isOpen) {
			return;
		}
		
		instance.isOpen = false;
	}
	
	public static void Toggle() {
		if (instance.isOpen) {
			Close();
		} else {
			Open();
		}
	}

	public static void Open() {
		if (instance.isOpen) {
			return;
		}
		
		instance.isOpen = true;
		// Adverts are preloaded at each opening. A logged-in user gets the default panel, anyone
		// else the welcome view.
		instance.advertHandler.PreloadNow();
		
		if(instance.client.isLoggedIn) {
			instance.ShowDefaultView();
		} else {
			instance.ShowView<GamenetOverlayWelcomeView>();
		}
		
	}

	public static bool IsOpen() {
		return instance.isOpen;
	}
	
	public void ShowLoader(string text) {
		loader.gameObject.SetActiveRecursively(true);
		loader.SetLoadingMessage(text.ToUpper());
		// Besides disabling the handler, pending inputs are cleared so taps made before loading
		// are not replayed afterwards.
		GetComponent<CameraInputHandler>().enabled = false;
		GetComponent<CameraInputHandler>().ClearInputs();
	}
	
	public void HideLoader() {
		loader.gameObject.SetActiveRecursively(false);
		GetComponent<CameraInputHandler>().enabled = true;
	}

	private void Awake() {
		grayout.active = false;
		client = GamenetClientAPI.instance;
		menu = new GamenetMenu(client, this);
		// The camera renders only the two overlay layers. Depth-only clearing keeps whatever other
		// cameras drew underneath.
		camera.cullingMask = 1 << LayerMask.NameToLayer(LAYER_NAME) | 1 << LayerMask.NameToLayer(SCROLL_LAYER_NAME);
		camera.clearFlags = CameraClearFlags.Depth;
		// Hiding the loader here also leaves the input handler enabled from the start.
		HideLoader();
		Rescale();
	}

	private void Start() {
		UpdateLayers();
		FacebookWrapper.Init();
	}
	
	private void Update() {
		menu.Update();
	}

	private void FixedUpdate() {
		// Time.deltaTime inside FixedUpdate returns the fixed timestep, so alerts advance per
		// physics step.
		alertHandler.Update(Time.deltaTime);
		
		if(isOpen) {
			UpdateLayers();
		}
		
		Vector3 target = isOpen ? GetOpenPosition() : GetClosedPosition();
		Vector3 difference = container.transform.position - target;
		if (difference.magnitude > 0.0015f) {
			// Each step closes 10% of the remaining gap. Starting 1 unit away, the gap passes
			// below 0.0015 after 62 steps and then snaps exactly onto the target.
			container.transform.position -= difference * 0.1f;
			difference = container.transform.position - target;
			if(difference.magnitude <= 0.0015f) {
				container.transform.position = target;
			}
		}
	}
	
	private Vector3 GetClosedPosition() {
		if(currentOrientation == Orientation.LANDSCAPE) {
			// Landscape parks the panel 1.2 units past the bottom-right corner at depth 3 and 1
			// unit up.
			return camera.ViewportToWorldPoint(new Vector3(1f, 0f, 3f)) + new Vector3(1.2f, 1f, 0f);
		} else {
			// Portrait parks it 1.5 squareSize below the bottom centre, offset by the background
			// container's local position.
			return camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)) + new Vector3(0f, -squareSize * 1.5f, 3f) + -backgroundContainer.transform.localPosition;
		}
	}
	
	private Vector3 GetOpenPosition() {
		if(currentOrientation == Orientation.LANDSCAPE) {
			// Landscape opens 0.9 units in from the right edge, or 1.5 while an advert is loaded.
			return camera.ViewportToWorldPoint(new Vector3(1f, 0f, 3f)) + new Vector3(currentAdvertData == null ? -0.9f : -1.5f, 1f, 0f);
		} else {
			return camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)) + new Vector3(0f, squareSize, 3f);
		}
	}

	private Orientation currentOrientation;
	
	public void Rescale() {
		float widthRatio = 1f * Screen.width / ORIGINAL_SIZE;
		float heightRatio = 1f * Screen.height / ORIGINAL_SIZE;
		Debug.Log(Screen.width + " " + Screen.height);
		// A 1280 by 720 screen gives ratios 2 and 1.125, so it is landscape. A 720 by 1280 screen
		// is portrait.
		currentOrientation = (widthRatio > heightRatio) ? Orientation.LANDSCAPE : Orientation.PORTRAIT;

		camera.orthographic = true;
		camera.orthographicSize = 1f;

		// The shorter side's ratio plus 0.1 sets the square: 1.125 + 0.1 = 1.225 in both examples
		// above.
		squareSize = currentOrientation == Orientation.LANDSCAPE ? heightRatio : widthRatio;
		squareSize += 0.1f;
		// The container starts in the closed position, so the first opening slides in from off
		// screen.
		container.transform.position = GetClosedPosition();
	}
	
	private void UpdateLayers() {
	}
	
	public static void ClearAllAlerts() {
		instance.alertHandler.ClearAll();
	}
	
	public static GamenetAlert ShowAlert(string text) {
		return ShowAlert(text, 2.5f);
	}
	
	public static GamenetAlert ShowAlert(string text, float time) {
		GameObject o = Instantiate(Resources.Load("GamenetAlert")) as GameObject;
		o.transform.parent = instance.transform;
		o.transform.localScale = Vector3.one;
		GamenetAlert alert = o.GetComponent<GamenetAlert>();
		alert.SetText(text);
		// Both alert positions are recomputed on each call from the top-right viewport corner.
		// Alerts start at the closed one, 60 worldToPixel higher and 1 unit deeper.
		instance.alertHandler.openPosition = instance.camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		instance.alertHandler.closedPosition = instance.camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f)) + new Vector3(0f, instance.worldToPixel * 60f, 1f);
		alert.transform.position = instance.alertHandler.closedPosition;
		alert.lifeTime = time;
		instance.alertHandler.Enqueue(alert);
		instance.UpdateLayers();
		return alert;
	}
	
	public void ShowDefaultView() {
		ShowView<BaseGamenetView>(defaultPanel);
	}
	
	public T ShowView<T>(T view) where T : MonoBehaviour, IGamenetOverlayView {
		CloseCurrentView();
		
		view.transform.parent = container.transform;
		// A new view is placed 0.06 units in from the container's origin. It slides in from 3
		// units to the right over 0.5 seconds before Opened is called.
		view.transform.localPosition = new Vector3(0.06f, 0f, 0f);
		view.transform.localScale = new Vector3(1f, 1f, 1f);
		
		currentView = view;
		
		DMoveTween tween = currentView.GetParent().AddComponent<DMoveTween>();
		tween.easing = DTween.Easing.EASEOUTSINE;
		tween.duration = 0.5f;
		tween.moveFromRelative(new Vector3(3f, 0f, 0f));
		
		currentView.Opened();
		
		UpdateLayers();

		menu.SetCurrent(view);
		
		return view;
	}
	
	public bool CheckErrorView() {
		// The checks run in order: API major version, then the extension's own error text, then
		// connectivity. The first failure shows the error view.
		if (client.serverApiVersion.major > client.clientApiVersion.major) {
			ShowView<GamenetOverlayErrorView>().SetError("Version out of date.\nPlease download the latest version.");
			return true;
		}
		
		string error;
		if(!extension.IsEnabled(out error)) {
			ShowView<GamenetOverlayErrorView>().SetError(error);
			return true;
		}
		
		if(!client.isOnline) {
			ShowView<GamenetOverlayErrorView>().SetError("No Connection");
			return true;
		}
		return false;
	}
	
	public T ShowView<T>(string name) where T : MonoBehaviour, IGamenetOverlayView {
		// The checks are skipped only when both the type and the name are the error view. Error
		// views opened from CheckErrorView therefore do not check again, and a failed check
		// returns null.
		if(typeof(T) != typeof(GamenetOverlayErrorView) || name != "GamenetOverlayErrorView") {
			if(CheckErrorView()) {
				return null;
			}
		}
		
		return ShowView<T>(((Instantiate(Resources.Load(name)) as GameObject).GetComponent<BaseGamenetView>() as T));
	}
	
	public T ShowView<T>() where T : MonoBehaviour, IGamenetOverlayView {
		return ShowView<T>(false);
	}
	
	public T ShowView<T>(bool forceReload) where T : MonoBehaviour, IGamenetOverlayView {
	
		// A view of the same exact type is reused only while online. Offline, the request reloads
		// and falls into the no-connection error.
		if(!forceReload && (currentView != null && currentView.GetType() == typeof(T) && client.isOnline)) {
			return currentView as T;
		}
		
		// The type's name doubles as the Resources prefab name.
		return ShowView<T>(typeof(T).Name);
	}
	
	private void CloseCurrentView() {

		if(currentView == null) {
			return;
		}
		
		DMoveTween tween = currentView.GetParent().AddComponent<DMoveTween>();
		tween.easing = DTween.Easing.LINEAR;
		tween.moveToRelative(new Vector3(3f, 0f, 0f));
		tween.duration = 0.5f;
		
		// currentView is cleared at once, so the local copy carries the view to the tween's
		// completion, where Closed is called.
		IGamenetOverlayView passView = currentView;
		tween.onComplete += () => {
			passView.Closed();
		};
		
		currentView = null;
	}

	public GamenetExtension extension;
}
