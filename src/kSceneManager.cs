/*
 * A single persistent MonoBehaviour owns the current kScene. Each frame it forwards one pointer's
 * touch or mouse events to that scene, draws the scene in OnGUI and switches scenes on request.
 * The static wrappers reach the instance through s_Instanse, so Awake must have run first.
 * Non-game scenes are built from XML layouts in Resources, while the game scene also loads or
 * resumes the "GameScene" level. The state needed to continue after a loss passes between scenes
 * through PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

public class kSceneManager : MonoBehaviour {

	#region PRIVATE_METHOD
	private int _score;
	[SerializeField] private kAdvManager _advManager;

	public kSceneManager() {
	}
	

	private bool _isTouchDevice;

	private Vector2 _lastTouchPos;

	private kSceneType _lastSceneType;
	private kSceneType _currSceneType;
	private kScene _currScene;

	private float _heightScreen;

	public bool _isSoundOn;
	/// <summary>
	/// Seconds since start, counted until the delayed text appears and then set to -1 to stop
	/// counting.
	/// </summary>
	private float kTime;
	
	#endregion //PRIVATE_METHOD
	
	// Singleton instance
	private static kSceneManager s_Instanse = null;


	#region PUBLIC_METHOD

	public static bool GetSound() {
		return s_Instanse.isSoundOn;
	}

	public static void SetSound(bool isOn)
	{
		s_Instanse._isSoundOn = isOn;
	}

	public static kSceneManager shareInstanse() {
		return s_Instanse;
	}
	
	public static void ChangeTopScene(){
		s_Instanse.ShowScene(kSceneType.TopScene);
	}
	
	public static void ChangeResultScene(int score) {
		s_Instanse.ShowResultScene(score);
	}
	
	public static void ChangeGameScene(){
		s_Instanse.ShowScene(kSceneType.GameScene);
	}
	public static void ChangeManualScene() {
		s_Instanse.ShowScene(kSceneType.ManualScene);
	}
	public static void ChangeContinueScene(float velocity, float distance, float nextDistance){
		int retry = PlayerPrefs.GetInt ("kRetry", 0);
		// The cost matches what kContinueScene shows: with kRetry at 2 the player needs 30 gems.
		if (kCommon.getGem () >= (retry+1)*10) {
			PlayerPrefs.SetFloat ("kVelocity", velocity);
			PlayerPrefs.SetFloat ("kDistance", distance);
			PlayerPrefs.SetFloat ("kNextDistance", nextDistance);
			PlayerPrefs.SetInt ("kIsContinue", 1);
			
			s_Instanse.ShowScene (kSceneType.ContinueScene);
			
		} else {
			// Without enough gems the saved run and the retry count are cleared, and the result
			// screen shows the truncated distance.
			PlayerPrefs.SetFloat ("kVelocity", 0);
			PlayerPrefs.SetFloat ("kDistance", 0);
			PlayerPrefs.SetFloat ("kNextDistance", 0);
			PlayerPrefs.SetInt ("kIsContinue", 0);
			PlayerPrefs.SetInt ("kRetry", 0);
			s_Instanse.ShowResultScene((int)distance);
		}
	}

	public static kScene GetCurrentScene() {
		return s_Instanse._currScene;
	}

	public bool isSoundOn {
		get{return _isSoundOn;}
	}

	public kAdvManager advManager{
		get { return _advManager;}
	}

	public void setHeightScreen(string strH){
		Debug.Log ("DevLog - setHeightScreen " + strH);
		// Replaces the height used to flip input y; int.Parse throws on a non-integer string.
		_heightScreen = int.Parse (strH);
	}

	public void Awake() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			//for iPad support
			_isTouchDevice = true;
		} else {
			_isTouchDevice = false;
		}
		
		// The first instance survives level loads, and any later copy destroys itself so that only
		// one manager handles input.
		if (s_Instanse == null){
			s_Instanse = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy (gameObject);
		}
		
	}
	
	// Use this for initialization
	public void Start () {
		// Screen height is used to flip y, because input has its origin at the bottom while GUI
		// drawing has it at the top; Screen.height already follows the orientation.
		_heightScreen = Screen.height;

		_isSoundOn = false;
		// Setting the previous type to TopScene makes the first ShowScene clear the level through
		// DefaultScene.
		_lastSceneType = _currSceneType = kSceneType.TopScene;
		_advManager.GASendView (kGAViewType.top);
		s_Instanse.ShowScene(kSceneType.TopScene);
	}
	

	// Update is called once per frame
	public void Update () {
		
		if (_isTouchDevice) {
			if (Input.touchCount != 0) {
				Vector2 point = Input.GetTouch(0).position;
				point.y = _heightScreen - point.y;
				TouchPhase phase = Input.GetTouch(0).phase;
				
				// Only the first touch is tracked, and phases other than Began, Moved and Ended
				// are not forwarded.
				if (phase == TouchPhase.Moved) {
					_currScene.TouchMoved(point);
					_lastTouchPos = point;
				} else if (phase == TouchPhase.Began) {
					_currScene.TouchBegan(point);
					_lastTouchPos = point;
				} else if (phase == TouchPhase.Ended){
					_currScene.TouchEnded(point);
					_lastTouchPos = point;
				}
			}
		} else {
			Vector2 point = Input.mousePosition;
			point.y = _heightScreen - point.y;
			
			if (Input.GetMouseButtonDown(0)) {//Begin
				_currScene.TouchBegan(point);
				_lastTouchPos = point;
			} else if (Input.GetMouseButtonUp(0)){
				_currScene.TouchEnded(point);
				_lastTouchPos = point;
			} else if (Input.GetMouseButton(0)) {//Moved
				// A held mouse button sends a move only when the pointer actually changed
				// position.
				if (_lastTouchPos.x != point.x || _lastTouchPos.y != point.y) {
					_currScene.TouchMoved(point);
					_lastTouchPos = point;
				}
			}
		}

		//if user press Back key
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape, which Android raises for the Back key, opens the exit popup on the top scene
			// and returns to the top from results; other scenes ignore it.
			if (_currSceneType == kSceneType.TopScene){
				_advManager.showExitPostUp();
			} else if (_currSceneType == kSceneType.ResultScene) {
				ShowScene(kSceneType.TopScene);
			}
		}


		// delay show text
		if (kTime != -1)
		{
			// Time.deltaTime is scaled by Time.timeScale, so this timer stalls while the game is
			// paused.
			kTime = kTime + Time.deltaTime;
			if(kTime > 4.0f)
			{
				_advManager.showAIDText();
				kTime = -1;
			}		
		}

	}
	
	public void OnGUI() {
		if (_currScene != null) {
			_currScene.render();
		}
	}
	
	public void ShowScene(kSceneType sceneType){
		
		// Here _lastSceneType still holds the scene that came before the current one. Going Game,
		// then Continue, then Game therefore skips destruction both times, and the running
		// Controller survives for ContinueGame.
		if (sceneType != kSceneType.ContinueScene && _lastSceneType != kSceneType.GameScene) {
			//destroy scene
			DefaultScene ();
		}
		
		//Hide all banner and popup
		_advManager.hideAll();

		//switch scene
		_lastSceneType = _currSceneType;
		_currSceneType = sceneType;
		
		if (_currSceneType == kSceneType.GameScene) {
			
			//show banner admob
			_advManager.showAdvGameScene();
			// The coroutine starts the loading indicator at once, then loads or resumes the level
			// on a later frame.
			StartCoroutine(LoadGameScene ());

			if (_lastSceneType == kSceneType.TopScene) {
				_advManager.GASendEvent (kGAViewType.top, kGALabelType.EventPlayID);
			} else if (_lastSceneType == kSceneType.ResultScene) {
				_advManager.GASendEvent (kGAViewType.result, kGALabelType.EventReplayID);
			}
			_advManager.GASendView (kGAViewType.play);
			// The game overlay uses a fixed design size and does not depend on a layout's Scene
			// element.
			_currScene = new kGameScene("768,1280");

		} else {
		
			_currScene = ParseXML(_currSceneType);
		
			//show custom admob and adSense
			if (_currSceneType == kSceneType.TopScene){
				_advManager.showAdvTopScene();
				((kTopScene)_currScene).setupSoundButton();
			} else if (_currSceneType == kSceneType.ManualScene) {
				_advManager.showAdvManualScene();
			} else if (_currSceneType == kSceneType.ResultScene) {
				_advManager.showAdvResultScene();
			} else if (_currSceneType == kSceneType.ContinueScene)
			{
				((kContinueScene)_currScene).setup();
			}
		}

	}
	
	public void ShowResultScene(int score) {
		_score = score;
		// ShowScene must run first so that _currScene is already the new kResultScene when it is
		// cast.
		ShowScene (kSceneType.ResultScene);
		((kResultScene)_currScene).setScore (_score);
		
		_advManager.sendScore (_score);

	}
	
	#endregion
	#region PrivateMethod
	
	private string xmlFilename(kSceneType sceneType) {
		// TopScene, for example, maps to "Basecode/Datas/TopScene".
		return "Basecode/Datas/" + sceneType.ToString();
	}
	
	
	
	private kScene ParseXML(kSceneType sceneType)
	{
		kScene scene = null;
		
		string filename = xmlFilename(sceneType);
		
		TextAsset asset = (TextAsset)Resources.Load(filename);
		
		XmlReader reader = XmlReader.Create(new StringReader(asset.text));
		
		while (reader.Read()){
			if (reader.Name == "control") {
				if (reader.AttributeCount == 0) 
					continue;
				System.Type type = System.Type.GetType(reader.GetAttribute("class"));
				if (type == null)
					continue;
				string data = reader.GetAttribute("data");

				// Each control takes the scene's scale and offset, so the Scene element must come
				// before any control element in the file.
				kControl ctrl = (kControl)System.Activator.CreateInstance(type, new object[] {data, scene.scale, scene.scaleOffset});
				scene.addControl (ctrl);
				
			} else if (reader.Name == "Scene"){
				if (reader.AttributeCount == 0)
					continue;
				string strSize = reader.GetAttribute("size");
				string sceneName = "k" + sceneType.ToString ();
				
				// The class name is "k" plus the enum name, so ResultScene builds a kResultScene
				// from the size attribute.
				scene = (kScene)System.Activator.CreateInstance(System.Type.GetType(sceneName), new object[] {strSize});
			}
		}	
		return scene;
	}

	IEnumerator LoadGameScene() {
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		yield return new WaitForSeconds(0);
		// Unless the previous scene was the continue screen, the game level loads additively so
		// this manager and its objects remain; otherwise the existing Controller resumes its run.
		if (_lastSceneType != kSceneType.ContinueScene) {
			//load game if state is new game
			Application.LoadLevelAdditive ("GameScene");
		} else {
			//continue game when click continue button
			Controller obj = (Controller)FindObjectOfType (typeof(Controller));
			obj.ContinueGame ();
		}
	}

	private void DefaultScene() {

		//destroy all game object
		GameObject[] gameObjs = (GameObject[])GameObject.FindObjectsOfType (typeof(GameObject));
		foreach (GameObject obj in gameObjs) {
			// Only objects named like the manager's own object are kept; Destroy takes effect at
			// the end of the frame.
			if (obj.name != name)
				Destroy(obj);
		}

	}
	
	public static void pauseGame(){
		// FindObjectOfType returns null when no Controller is loaded, so this needs the game level
		// to be present.
		Controller obj = (Controller) GameObject.FindObjectOfType (typeof(Controller));
		obj.pauseGame ();
	}
	
	public static void resumeGame(){
		Controller obj = (Controller) GameObject.FindObjectOfType (typeof(Controller));
		obj.resumeGame ();
	}
	
	#endregion // PrivateMethod
}
