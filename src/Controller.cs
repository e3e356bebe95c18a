/*
 * Runs an endless sledding run along a chain of platform paths. While the state is Running, each
 * frame adds score, puts the player on the current platform's waypoint path at pathPosition
 * (0..1), and advances that position in DetectTouch. DetectTouch also reads swipes and taps and
 * checks the current turn area: a wrong direction past its end calls gameOver, and a right one
 * loads the next area. Platforms are chained in a set order: between 0.7 and 0.9 generation is
 * armed, past 0.9 the next platform is instantiated, at 1 it becomes current, and between 0.2 and
 * 0.4 of it the old one is destroyed. Running starts only when the chained countdown in
 * showCountDown reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controller : MonoBehaviour {
	public Transform PlayerHolder;

	public enum PlayerDirection{
		Forward,
		Reverse,
	}
	/// <summary>
	/// Progress along the current platform's path as a fraction. DetectTouch clamps it to 1 and
	/// MoveCharacter resets it to 0 on the platform swap.
	/// </summary>
	private float pathPosition ;
	private RaycastHit hit;
	private Vector3 floorPosition;

	/// <summary>
	/// 1 while a jump tween is running, otherwise 0. It is set by createJumpPath and cleared by
	/// onCheck.
	/// </summary>
	private uint jumpState;
	public Vector3[] controlPathVec;
	/// <summary>
	/// Direction from the player's last swipe, compared with the current area's correctDirection
	/// once the area ends. It returns to Straight after each area.
	/// </summary>
	private iTweenPath.RouterDirection mRouterChoosen;
	private Vector3 firstTouch;


	public GameObject core;
	public GUITexture mCountDown;
	public GUITexture mGameOverLabel;
	public GUITexture mGuideLabel1;
	public GUITexture mGuideLabel2;
	public GUITexture mStarIcon;
	public enum GameState{
		Start, 
		Running, 
		Pause, 
		Resume, 
		Continue, 
		GameOver, 
		Jumpping
	}
	/// <summary>
	/// Update does work only while this is Running. Pause, GameOver and Start all freeze movement
	/// and input.
	/// </summary>
	GameState mGameState ;

	/// <summary>
	/// Grows by 0.2 every running frame, so at 60 frames per second it gains about 12 a second.
	/// </summary>
	private float mScore;
	public GUIText mScoreLabel;
	private float mBeginReceiveTouch = 0;
	private float mEndReceiveTouch = 0;
	public iTweenPath mMainPath;
	/// <summary>
	/// Next turn area of the current platform. When it is null the end-of-area check is skipped.
	/// </summary>
	private AreaTouch mCurAreaTouch;
	private float pathLength;
	private bool debug = false;
	public GUIText mStarNumberLabel;
	public bool immortal = false;
	public AnimationManager mAniManager;
	public GameObject mImmortalAnimation;
	private Texture[] mGuideImg;
	private SoundController mSoundController;
	private float lookAheadAmount = 0.001f;
	private int mCurrentPath = 1;
	/// <summary>
	/// The guide is shown only while the current area index is below this count.
	/// </summary>
	private int mShowGuideTime = 3;
	private bool _guideShowing = true;
	private float mTimeCreate = 15f;
	/// <summary>
	/// Scale of the screen against a 720 by 1280 layout. A 1080 by 1920 screen gives 1.5 on both
	/// axes.
	/// </summary>
	private float ratioX;
	private float ratioY;

	public GameObject[] mPlaformGroup;

	/// <summary>
	/// Platform kept after the swap until recycleMap destroys it.
	/// </summary>
	private GameObject mPrePlaform;
	private GameObject mCurPlaform;
	private GameObject mNextPlaform;
	/// <summary>
	/// End point of the newest platform in the chain, where generationMap places the next one.
	/// </summary>
	private Vector3 mCurEndPoint;
	private List<AreaTouch> mCurAreaTouchGroup;
	/// <summary>
	/// Armed between 0.7 and 0.9 and cleared when used, so generationMap runs once per platform.
	/// </summary>
	private bool mNeedGenerationMap;
	public GameObject mSnowTrail;
	private Vector3 mSaveChacracterPos;

	public Transform mCurTest;
	private bool isGuideAnimationRunning;

	private bool m_isTouchMove;
	private Vector3 m_posB;
	private Vector3 m_posE;
	private float mBaseSpeed;
	private float mJumpBeginTime;
	public GUIStyle mJumpStyle;
	public int NoSpecialItem;
	public GameObject mItemPrefabs;
	private GameObject mItemParent;
	private float mCurTime;

	void OnDrawGizmos(){
		if(mCurAreaTouchGroup == null) return;
		if(controlPathVec == null) return;

		// Draws a green sphere at each area's start and a red one at its end. calPercent also
		// rewrites each area's percent fields as a side effect.
		float pathLength = iTween.PathLength(controlPathVec);
		for(int i = 0; i < mCurAreaTouchGroup.Count;i++){
			AreaTouch areaTouch = mCurAreaTouchGroup[i];
			areaTouch.calPercent(pathLength);
			Vector3 point1 = iTween.PointOnPath( controlPathVec, areaTouch._beginPercent);
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(point1, 0.11f);

			Vector3 point2 = iTween.PointOnPath( controlPathVec, areaTouch._endPercent);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(point2, 0.1f);
			
		}
	}

	// Use this for initialization
	void Start () {
		// initValues must run first because it creates the first platform and controlPathVec, and
		// updateAreaTouch reads both.
		initValues();
		initAnimation();
		initGuide();
		showManual();
		updateAreaTouch();
		mCurPlaform.GetComponent<PlaformController>().createDiamond();
		updateOwnStar();
	}
	private void initValues(){
		if(!Application.isEditor){
			ratioX = Screen.width / 720.0f;
			ratioY = Screen.height / 1280.0f;
		}else{
			ratioX = 1.0f;
			ratioY = 1.0f;
		}
		foreach (Transform c in PlayerHolder){
			// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts skip the player's
			// children.
			c.gameObject.layer = 2;
		}
		mSaveChacracterPos = PlayerHolder.FindChild("1_Stick_Slide").transform.localPosition;
		mCurrentPath = 1;
		mSoundController = GetComponent<SoundController>();
		mSoundController.PlayMusic(MusicType.BACKGROUND);
		pathPosition = 0;
		mRouterChoosen = iTweenPath.RouterDirection.Straight;
		mGameState = GameState.Start;
		PlayerPrefs.SetInt("kRetry", 0 );
		// The first platform is always prefab 0, placed at the origin with area level 0.
		mCurPlaform = Instantiate(mPlaformGroup[0],Vector3.zero,Quaternion.identity)as GameObject;
		mCurEndPoint = mCurPlaform.GetComponent<PlaformController>().getEndPoint();
		mCurPlaform.GetComponent<PlaformController>().initAreaTouch(0);
		controlPathVec = mCurPlaform.GetComponent<PlaformController>().getWayPoint();
	}

	private void initGuide(){
		mGuideImg = new Texture[3];
		mGuideImg[0] = Resources.Load("Texture/left_guide",typeof(Texture)) as Texture;
		mGuideImg[1] = Resources.Load("Texture/right_guide",typeof(Texture)) as Texture;
		mGuideImg[2] = Resources.Load("Texture/tap_guide",typeof(Texture)) as Texture;


		// Scales the label's position and size by the screen ratios. This runs once, and a second
		// call would scale the values twice.
		mGameOverLabel.guiTexture.pixelInset = new Rect(mGameOverLabel.guiTexture.pixelInset.x * ratioX,mGameOverLabel.guiTexture.pixelInset.y * ratioY,
		                                                mGameOverLabel.guiTexture.pixelInset.width * ratioX,mGameOverLabel.guiTexture.pixelInset.height * ratioY);
		mGuideLabel1.guiTexture.pixelInset = new Rect(mGuideLabel1.guiTexture.pixelInset.x * ratioX,mGuideLabel1.guiTexture.pixelInset.y * ratioY,
		                                              mGuideLabel1.guiTexture.pixelInset.width * ratioX,mGuideLabel1.guiTexture.pixelInset.height * ratioY);
	}

	/// <summary>
	/// While _guideShowing is true, each call shows the label and starts a ping-pong fade named
	/// guideAnimation. The tween's onupdate points back here, so this method runs on every tween
	/// update until DetectTouch clears the flag and stops the label's tweens.
	/// </summary>
	private void checkingAndShowGuide(){
		if( ! _guideShowing){
			return;
		}
		mGuideLabel1.guiTexture.enabled = true;
		{
			Hashtable fadeParams = new Hashtable();
			fadeParams.Add("name","guideAnimation");
			fadeParams.Add("alpha",0);
			fadeParams.Add("time",0.6f);
			fadeParams.Add("delay",0);
			fadeParams.Add("easetype",iTween.EaseType.easeInCubic);
			fadeParams.Add("looptype",iTween.LoopType.pingPong);
			fadeParams.Add("onupdate","checkingAndShowGuide");
			fadeParams.Add("onupdatetarget",gameObject);
			iTween.FadeTo(mGuideLabel1.gameObject,fadeParams);
		}
	}
	
	private void initAnimation(){
		mAniManager = GetComponent<AnimationManager>();
		// Index 0 is the stick and index 1 the sled. AnimationManager depends on this order: it
		// plays stick clips on index 0 and car clips on index 1.
		mAniManager.m_animation = new Animation[2];
		mAniManager.m_animation[0] = PlayerHolder.FindChild("1_Stick_Slide").GetComponent<Animation>();
		mAniManager.m_animation[1] = PlayerHolder.FindChild("1_Sled_Slide").GetComponent<Animation>();
	}
	
	private void initPlayer(){
		core.transform.rotation = Quaternion.Euler(0,90,0);	
		Vector3 playerDistanceFromCore = PlayerHolder.transform.position;
		playerDistanceFromCore = -core.transform.forward * 3.5f + core.transform.up * 1.5f;
	}
	private void initCamera(){

		Camera.main.transform.parent =  core.transform;
		Camera.main.transform.localPosition = new Vector3(-1.661218f,3.663475f,-4.530807f);
		Camera.main.transform.localRotation = Quaternion.Euler(28.4743f,19.18201f,6.289108f);
		Camera.main.transform.LookAt(PlayerHolder);
	}
	private void initAreaTouch(){
	}
	/// <summary>
	/// Path lengths are taken from controlPathVec, so the caller must set controlPathVec for the
	/// current platform before calling, as MoveCharacter does.
	/// </summary>
	private void updateAreaTouch(){

		if(Application.isPlaying){
			mCurAreaTouchGroup = mCurPlaform.transform.FindChild("WayPoint").GetComponent<iTweenPath>().getAreaTouchAll();
			mCurAreaTouch = mCurPlaform.transform.FindChild("WayPoint").GetComponent<iTweenPath>().getNextAreaTouch();
			if(mCurAreaTouch != null){
				mCurAreaTouch.calPercent(iTween.PathLength(controlPathVec));
			}
		}else{
			mCurAreaTouchGroup = mCurTest.transform.FindChild("WayPoint").GetComponent<iTweenPath>().getAreaTouchAll();
			mCurAreaTouch = mCurTest.transform.FindChild("WayPoint").GetComponent<iTweenPath>().getNextAreaTouch();
			mCurAreaTouch.calPercent(iTween.PathLength(controlPathVec));
			controlPathVec = mCurTest.transform.FindChild("WayPoint").GetComponent<iTweenPath>().nodes.ToArray();
		}
	}

	private void updateScore(){
		mScore += 0.2f;
		(kSceneManager.GetCurrentScene() as kGameScene).setScore((int)mScore);
	}

	/// <summary>
	/// The countdown chains itself. A count of 3 shows countdown_3, then after a 0.1 s delay and a
	/// 1 s fade the oncomplete calls this again with 2, and so on. At 0 the label hides, the state
	/// becomes Running, the trail starts and immortality is cleared 2 s later, so the whole
	/// countdown takes about 3.3 s.
	/// </summary>
	void showCountDown(int count){
		Color temp = mCountDown.guiTexture.color;
		
		temp.a = 128;
		mCountDown.guiTexture.enabled = true;
		mCountDown.guiTexture.color = temp;

		if(count > 0){
			mCountDown.guiTexture.texture = Resources.Load("Texture/countdown_"+count,typeof(Texture)) as Texture;
			Hashtable fadeParams = new Hashtable();
			fadeParams.Add("alpha",0.2f);
			fadeParams.Add("time",1.0f);
			fadeParams.Add("delay",0.1f);
			fadeParams.Add("looptype",iTween.LoopType.none);
			fadeParams.Add("oncomplete","showCountDown");
			fadeParams.Add("oncompletetarget",gameObject);
			fadeParams.Add("oncompleteparams",count-1);
			iTween.FadeTo(mCountDown.gameObject,fadeParams);
		}else{
			mCountDown.guiTexture.enabled = false;
			mGameState = GameState.Running;
			mSnowTrail.SetActive(true);

			Invoke("clearImmortalStatus",2);
			checkingAndShowGuide();

		}
	}

	private void prepareCountDown(int countDown){
		Debug.Log("ssdsd");
	}
	// Update is called once per frame
	void Update () {
		// FindFloorAndRotation computes floorPosition before MoveCharacter places the player, and
		// DetectTouch advances pathPosition after them, so the drawn position uses the previous
		// frame's progress.
		if(mGameState == GameState.Running){
			updateScore ( );
			FindFloorAndRotation ();			
			MoveCharacter		();
			DetectTouch();
		}
	}

	/// <summary>
	/// On Android the first touch's phases mark a swipe. On other platforms the mouse does, and
	/// there a click that does not move makes the player jump.
	/// </summary>
	void CheckingSwipe(){
		if(Application.platform == RuntimePlatform.Android){

			if(Input.touchCount > 0){

				Debug.Log("Input.touchCount "+ Input.touchCount +"/" + Input.GetTouch(0).phase);
				if(Input.GetTouch(0).phase==TouchPhase.Began){

					m_posB=Input.GetTouch(0).position;
					Debug.Log("Touch begin");

				}else if(Input.GetTouch(0).phase==TouchPhase.Moved) {
					
					m_isTouchMove =true;
					Debug.Log("Touch move");

				}else if(Input.GetTouch(0).phase==TouchPhase.Ended ) {
					Debug.Log("Touch end");

					m_posE=Input.GetTouch(0).position;
					Debug.Log("Touch Distance: " + Vector3.Distance(m_posB, m_posE));
					m_isTouchMove =false;
					
					// The slope is only scaled by the degree factor, not turned into an angle in
					// degrees. A slope above about 1.05 counts as too steep and the swipe is
					// ignored. A purely vertical swipe divides by zero and gives infinity, and a
					// tap gives 0/0, NaN; both are also ignored.
					float tan = (m_posE.y - m_posB.y)/(m_posE.x - m_posB.x);
					float scaledSlope= Mathf.Rad2Deg * tan;
					
					if(Mathf.Abs(scaledSlope) > 60 || float.IsNaN(scaledSlope)){
						return; 
					}

					if(m_posE.x > m_posB.x){
						touchRight();
					}else{
						touchLeft();
					}
					
				}
			}
		}else{
			if(Input.GetMouseButtonDown(0)) {
				m_isTouchMove = true;
				m_posB = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			}
			
			if(Input.GetMouseButtonUp(0) && m_isTouchMove) {
				
				m_isTouchMove =false;
				
				m_posE = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
				
				// A tap makes both positions equal, so the tap check below runs before the 0/0
				// slope matters. A drag of 100 right and 50 up gives 0.5 × 57.3 ≈ 28.6 and turns
				// right; a drag of 100 right and 200 up gives about 114.6 and is ignored.
				float tan = (m_posE.y - m_posB.y)/(m_posE.x - m_posB.x);
				float scaledSlope= Mathf.Rad2Deg * tan;
				if(m_posE == m_posB){
					createJumpPath();
				}else{
					if(Mathf.Abs(scaledSlope) > 60){
						return; 
					}
					
					if(m_posE.x > m_posB.x){
						touchRight();
					}else{
						touchLeft();
					}
				}
			}
			
		}
	}

	public bool isJump(){
		return jumpState == 1;
	}
	public bool isEndGame(){
		return mGameState == GameState.GameOver;
	}
	public float getCurrentPercentage(){
		// The fractional part gives 0..1 progress along the current segment; exactly 1 stays the
		// end until the swap, where 1%1 would give the start.
		return pathPosition < 1f ? pathPosition%1 : 1f; 
	}
	/// <summary>
	/// The base speed rises by 0.01 for each full 200 points and is capped at the platform's
	/// maximum. For example, a base of 0.05 with a score of 450 gives (int)2.25 = 2 steps, so 0.07.
	/// The animation speed is set to ten times the result on every call.
	/// </summary>
	public float getSpeed(){
		float maxSpeed = mCurPlaform.GetComponent<PlaformController>().getMaxSpeed();
		mBaseSpeed = mCurPlaform.GetComponent<PlaformController>().getBaseSpeed();
		float increaseSpeed = (int) (mScore / 200) * 0.01f;
		mBaseSpeed = (mBaseSpeed +  increaseSpeed) > maxSpeed ? maxSpeed :	mBaseSpeed +  increaseSpeed; 
		mAniManager.changeSpeed(AnimationManager.GameAnimation.Running,mBaseSpeed * 10);
		return  mBaseSpeed;
	}

	void segmentComplete(){

	}
	void touchLeft(){
		mSoundController.PlayMusic(MusicType.TURN);
		mRouterChoosen = iTweenPath.RouterDirection.Left ;
		firstTouch = Vector3.zero;
	}
	void touchRight(){
		mSoundController.PlayMusic(MusicType.TURN);
		mRouterChoosen = iTweenPath.RouterDirection.Right;
		firstTouch = Vector3.zero;
	}

	void DetectTouch(){

		// The speed is a fraction of the path per second, so at 0.07 a platform takes about 14.3 s
		// whatever its length.
		pathPosition  += Time.deltaTime * getSpeed ( );

		// The clamp makes MoveCharacter see exactly 1 and getCurrentPercentage return the path
		// end.
		if(pathPosition > 1){
			pathPosition = 1;
		}

		if(Input.GetMouseButtonDown(0)){
			firstTouch = Input.mousePosition;
		}
		// The guide shows a tap image near the start (below 0.05), a left image within 0.1 of a
		// Left area's start, a right image for any Right area, and a tap image otherwise. Once
		// this condition fails the guide is switched off for good.
		if(_guideShowing  && mCurPlaform.transform.FindChild("WayPoint").GetComponent<iTweenPath>().getCurrentAreaIndex() < mShowGuideTime){
			Debug.Log("pathPosi " + pathPosition);
			if(pathPosition < 0.05f){
				mGuideLabel1.guiTexture.texture = mGuideImg[2];
			}else if(mCurAreaTouch.correctDirection == iTweenPath.RouterDirection.Left && Mathf.Abs(mCurAreaTouch._beginPercent - pathPosition) <= 0.1f){
				mGuideLabel1.guiTexture.texture = mGuideImg[0];
			}else if(mCurAreaTouch.correctDirection == iTweenPath.RouterDirection.Right ){
				mGuideLabel1.guiTexture.texture = mGuideImg[1];
			}else{
				mGuideLabel1.guiTexture.texture = mGuideImg[2];
			}
		}else{
			_guideShowing = false;
			iTween.Stop(mGuideLabel1.gameObject);
			mGuideLabel1.guiTexture.enabled = false;
		}

		CheckingSwipe ();
		if(Input.GetKeyDown("space")){
			createJumpPath();
		}

		// Checked on the first frame past the turn area, however far that frame stepped.
		if(mCurAreaTouch != null && pathPosition > mCurAreaTouch._endPercent){
			//check game over condition
			if(mRouterChoosen != mCurAreaTouch.correctDirection && ! immortal){
				//game Over;
				gameOver ();

			}else{
				// This also runs when immortal is set, even after a wrong turn. Resetting to
				// Straight means the next area needs a fresh swipe.
				mRouterChoosen = iTweenPath.RouterDirection.Straight;
				mCurrentPath ++;
				
				// Loads the next area of the same platform. It becomes null once the platform has
				// no areas left.
				updateAreaTouch();
			}
		}

		//generation map
		if(pathPosition > 0.9f && mNeedGenerationMap){
				mNeedGenerationMap =  false;
				generationMap();
		}else if (pathPosition < 0.9f && pathPosition > 0.7f){
			mNeedGenerationMap =  true;
		}
	}

	void generationMap(){
		// Random.Range on ints excludes the upper bound, so this gives 0 or 1. That value picks
		// the prefab, the platform type and the area level, so mPlaformGroup needs at least two
		// entries.
		int level = Random.Range(0,100) % 2;
		// The current platform is kept as the previous one and is destroyed only after the swap,
		// once the player is well into the next platform.
		mPrePlaform = mCurPlaform;
		mNextPlaform = Instantiate(mPlaformGroup[level],mCurEndPoint,Quaternion.identity) as GameObject;
		mNextPlaform.GetComponent<PlaformController>().updateWayPoint(mNextPlaform.transform.position);
		mNextPlaform.GetComponent<PlaformController>().updatePathName();
		mNextPlaform.GetComponent<PlaformController>()._type = (PlaformController.PlaformType) level;
		mNextPlaform.GetComponent<PlaformController>().initAreaTouch(level);


		// The new platform's end becomes the chain end, where the following platform will be
		// placed.
		mCurEndPoint = mNextPlaform.GetComponent<PlaformController>().getEndPoint();
	}

	void recycleMap(){
		Destroy(mPrePlaform);
		mPrePlaform = null;
	}

	float getTouchLength(bool AxisX){
		if(AxisX){
			return Input.mousePosition.y - firstTouch.y;
		}else{
			return Input.mousePosition.x - firstTouch.x;
		}
	}

	/// <summary>
	/// The player faces a point 0.001 ahead only while that point stays within 0..1. At 0.9995, for
	/// example, the point would pass 1, so the heading from the last frame is kept. Only yaw is
	/// kept, so the player stays upright on slopes.
	/// </summary>
	void FindFloorAndRotation(){
		if(controlPathVec == null) return;
		float currentPercent = getCurrentPercentage(); 
		Vector3 coordinateOnPath = iTween.PointOnPath( controlPathVec, currentPercent );
		
		if(currentPercent - lookAheadAmount >= 0f && currentPercent + lookAheadAmount <= 1f){
			Vector3 coordinateOnPathAFewMoment = iTween.PointOnPath( controlPathVec, currentPercent + lookAheadAmount);
			PlayerHolder.transform.LookAt(coordinateOnPathAFewMoment);

			float eulerRotation = PlayerHolder.transform.eulerAngles.y; 
			PlayerHolder.transform.eulerAngles = new Vector3(0,eulerRotation,0); 
		}
			
			
	
		floorPosition = coordinateOnPath;
		
		if(currentPercent > 1){
			Debug.Log("Game over");
		}
	}
	
	/// <summary>
	/// The swap at 1 depends on generationMap having set mNextPlaform after passing 0.9. Recycling
	/// waits until 0.2 so the old platform stays visible just after the swap.
	/// </summary>
	void MoveCharacter(){
		PlayerHolder.position = floorPosition;

		if(pathPosition >= 1f){
			pathPosition = 0f;
			mCurPlaform = mNextPlaform;
			mNextPlaform = null;
			controlPathVec = mCurPlaform.GetComponent<PlaformController>().getWayPoint();
			updateAreaTouch();
			mCurPlaform.GetComponent<PlaformController>().createDiamond();
		}else if(pathPosition > 0.2f && pathPosition < 0.4f && mPrePlaform != null){
			recycleMap();
		}
	}
	void MoveCamera(){
		iTween.MoveUpdate(Camera.main.gameObject,new Vector3(PlayerHolder.position.x,2.7f,PlayerHolder.position.z - 5),0.9f);
	}
	

	
	/// <summary>
	/// The stick and the sled rise 0.5 over 0.25 s, then fall after a 0.25 s delay. Only the
	/// stick's fall calls onCheck, so a new jump can start after about 0.5 s.
	/// </summary>
	void createJumpPath(){
		if(jumpState == 1 )return;
		jumpState = 1;
		mAniManager.PlayAnimation(AnimationManager.GameAnimation.Jump);
		mJumpBeginTime = 0;

		float jumpHeight = 0.5f;
		float jumpTime = 0.5f;

		Transform box = PlayerHolder.FindChild("1_Stick_Slide");
		Transform cart = PlayerHolder.FindChild("1_Sled_Slide");
		iTween.MoveBy(box.gameObject,iTween.Hash("y",jumpHeight,"time",jumpTime/2,"easeType",iTween.EaseType.easeOutQuad));
		iTween.MoveBy(box.gameObject,iTween.Hash("y",-jumpHeight,"time",jumpTime/2,"delay",jumpTime/2,"easeType",iTween.EaseType.easeInCubic, 
		                                         "onComplete","onCheck", "oncompletetarget", gameObject,
		                                         "oncompleteparams",2));

		iTween.MoveBy(cart.gameObject,iTween.Hash("y",jumpHeight,"time",jumpTime/2,"easeType",iTween.EaseType.easeOutQuad));
		iTween.MoveBy(cart.gameObject,iTween.Hash("y",-jumpHeight,"time",jumpTime/2,"delay",jumpTime/2,"easeType",iTween.EaseType.easeInCubic));
	}
	void onCheck(int up){
		jumpState = 0;
	}

	void OnGUI(){
		// The button is 170 by 140 in layout units, centred across the screen with its top at y
		// 1000 counted from the top. On a 1080 by 1920 screen that is 255 by 210 at y 1500.
		if (GUI.Button(new Rect(Screen.width/2 - 85 * ratioX, 1000 * ratioY, 170 * ratioX, 140 * ratioY), string.Empty, mJumpStyle)){
			createJumpPath();
		}
	}
	void updatePath(){
		Debug.Log("updatePath ");
	}

	/// <summary>
	/// Shifts the stick's own path so its first node sits at the stick's current position, then
	/// moves the stick along that path for 0.8 s before showGameOverAnimation. The label and camera
	/// shake for 1 s at the same time.
	/// </summary>
	void createDeathPath(){

		GameObject wayPointObject = PlayerHolder.FindChild("1_Stick_Slide").gameObject;

		//Check to move position of waypoint to circle center
		Vector3 distance = wayPointObject.transform.position - wayPointObject.GetComponent<iTweenPath>().nodes[0];
		wayPointObject.GetComponent<iTweenPath>().addOffSetForWayPoint(distance);

		iTween.MoveTo(wayPointObject, iTween.Hash("path", wayPointObject.GetComponent<iTweenPath>().nodes.ToArray(),
                                            "time", 0.8f ,
		                                    "easetype", iTween.EaseType.easeInCubic,
		                                    "looptype", iTween.LoopType.none,
		                                    "movetopath", false,
		                                    "onComplete","showGameOverAnimation",
		                                    "oncompletetarget", gameObject));
		mGameOverLabel.guiTexture.enabled= true;
		iTween.ShakePosition(mGameOverLabel.gameObject,new Vector3(0.2f,0.2f,0),1);
		iTween.ShakeRotation (Camera.main.gameObject, new Vector3 (0.2f, 0.2f, 0.2f), 1f);
	}
	/// <summary>
	/// Setting the state to GameOver stops Update from calling DetectTouch, so a single missed turn
	/// runs this only once.
	/// </summary>
	void gameOver(){
		mAniManager.PlayAnimation(AnimationManager.GameAnimation.GameOver);
		mGameState = GameState.GameOver;
		mRouterChoosen = iTweenPath.RouterDirection.Straight;
		
		mSaveChacracterPos = PlayerHolder.FindChild("1_Stick_Slide").transform.localPosition;

		kCommon.saveBestScore((int)mScore);
		mSoundController.PlayMusic(MusicType.GAMEOVER);

		mSnowTrail.SetActive(false);
		mGuideLabel1.guiTexture.enabled = false;
		_guideShowing = false;
		createDeathPath();
	}
	void showGameOverAnimation(){
		iTween.Stop(PlayerHolder.gameObject,true);
		kSceneManager.ChangeContinueScene(0f,mScore,0f);
		mGameOverLabel.guiTexture.enabled= false;
	}

	private void updateOwnStar(){
		(kSceneManager.GetCurrentScene() as kGameScene).setGems (kCommon.getGem());
	}
	/// <summary>
	/// Steps back 0.001 from the losing position. Because game over fires on the first frame past
	/// the area end, the player may still be past it; setting the choice to the correct direction
	/// lets that area pass on the next check instead of ending the game again. Immortality lasts
	/// until 2 s after the countdown ends, and the stick is put back on the sled to undo the death
	/// path.
	/// </summary>
	public void ContinueGame(){

		iTween.Stop(gameObject,true);
		mGameState = GameState.Start;
		jumpState = 0;
		mCurTime = 0;
		immortal = true;
		mImmortalAnimation.SetActive(true);
		mAniManager.PlayAnimation(AnimationManager.GameAnimation.Running);
		pathPosition -= 0.001f;

		Vector3 pointOnPath = iTween.PointOnPath( controlPathVec, pathPosition % 1 );
		PlayerHolder.position = pointOnPath;
		PlayerHolder.FindChild("1_Stick_Slide").transform.localPosition = PlayerHolder.FindChild("1_Sled_Slide").transform.localPosition;
		mRouterChoosen = mCurAreaTouch.correctDirection;
		updateOwnStar();
		updateScore();
		showCountDown(3);

		mSoundController.PlayMusic(MusicType.BACKGROUND);
	}

	void clearImmortalStatus(){
		immortal = false;
		mImmortalAnimation.SetActive(false);
	}


	/// <summary>
	/// Counts every object tagged Star still in the scene.
	/// </summary>
	public void PlayGotStar(){
		mSoundController.PlayMusic(MusicType.ITEM);
		updateOwnStar();
		NoSpecialItem = GameObject.FindGameObjectsWithTag("Star").Length;
	}

	/// <summary>
	/// Only the state changes here. resumeGame runs the countdown, which sets Running again when it
	/// ends.
	/// </summary>
	public void pauseGame(){
		mGameState = GameState.Pause;
	}
	public void resumeGame(){
		showCountDown(3);
	}

	/// <summary>
	/// hideManual runs 3 s later and starts the countdown, so play begins about 6 s after Start.
	/// </summary>
	public void showManual(){
		(kSceneManager.GetCurrentScene() as kGameScene).showManual();
		Invoke("hideManual",3f);
	}

	public void hideManual(){
		(kSceneManager.GetCurrentScene() as kGameScene).hideManual();
		showCountDown(3);
	}
}
