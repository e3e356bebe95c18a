/*
 * Plays looping background music and one-shot effects through two AudioSource components added to
 * this object on first use, with a static instance reachable through ShareInstance. The first
 * PlayMusic loads the clips from Resources and creates both sources; StopMusic uses those sources,
 * so it relies on PlayMusic having run first.
 */
using UnityEngine;

public enum MusicType
{
	BACKGROUND,
	ITEM,
	JUMP,
	TURN,
	GAMEOVER,
}

public class SoundController : MonoBehaviour {
	/// <summary>
	/// Set in Awake; while it is null, ShareInstance searches the scene for a SoundController.
	/// </summary>
	public static SoundController m_instance;
	
	public static SoundController ShareInstance {
		get {	
			if (m_instance == null) {
				m_instance = FindObjectOfType(typeof(SoundController)) as SoundController;
			}
			return m_instance;
		}
	}

	private AudioClip mBackgroundAudio; 
	private AudioClip mJumpAudio; 
	private AudioClip mRunAudio; 
	private AudioClip mGameOverAudio; 
	private AudioClip mTurnAudio; 
	private AudioClip mItemAudio; 
	
	/// <summary>
	/// Static, so the sources are shared by every SoundController even though the loaded flag is
	/// per instance.
	/// </summary>
	private static AudioSource mBackgroundASource;
	private static AudioSource mEffectASource;

	private bool mLoadingDone;
	void Awake()
	{
		m_instance = this;
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void initValue() {
		// The guard stops repeated calls from adding more AudioSource components.
		if (mLoadingDone) {
			return;
		}
		mBackgroundASource = gameObject.AddComponent<AudioSource>();	
		mBackgroundASource.playOnAwake = true;	
		mBackgroundASource.loop = true;	
		mBackgroundAudio = Resources.Load("Sound/bg_music" ,typeof(AudioClip)) as AudioClip;
		mBackgroundASource.clip = mBackgroundAudio;

		mEffectASource = gameObject.AddComponent<AudioSource>();	
		mEffectASource.playOnAwake = false;	
		mEffectASource.loop = false;
		
		mJumpAudio = Resources.Load("Sound/turn" ,typeof(AudioClip)) as AudioClip;
		mItemAudio = Resources.Load("Sound/item" ,typeof(AudioClip)) as AudioClip;
		mGameOverAudio = Resources.Load("Sound/gameover" ,typeof(AudioClip)) as AudioClip;
		mLoadingDone = true;
	}

	public void PlayMusic(MusicType type) {
		// Outside the editor, kSceneManager.GetSound() returning false silences every type; in the
		// editor that setting is skipped.
		if (!Application.isEditor) {
			if (kSceneManager.GetSound() == false) {
				return;
			}
		}

		if (!mLoadingDone) {
			initValue();
		}

		switch (type) {
			case MusicType.BACKGROUND:
				// The loop is started only when it is not already playing, so repeated BACKGROUND
				// requests do not restart it.
				if (!mBackgroundASource.isPlaying) {
					mBackgroundASource.loop = true;
					mBackgroundASource.Play();
				}
				return;
			case MusicType.ITEM:
				mEffectASource.clip = mItemAudio;
				break;
			case MusicType.JUMP:
			// JUMP and TURN play the same clip.
			case MusicType.TURN:
			mEffectASource.clip = mJumpAudio;
				break;
			case MusicType.GAMEOVER:
				// Game over stops the music before its effect plays.
				mBackgroundASource.Stop();
				mEffectASource.clip = mGameOverAudio;
				break;
		}
		// ITEM, JUMP, TURN and GAMEOVER reach this point; one effect source plays one clip at a
		// time, so a new effect cuts off the previous one.
		mEffectASource.Play();
	}

	public void StopMusic(MusicType type) {
		switch (type) {
		case MusicType.BACKGROUND:
			if (mBackgroundASource.isPlaying) {
				mBackgroundASource.Stop();
			}
			break;
		default :
			{
				mEffectASource.Stop();
				mEffectASource.loop = false;
			}
			break;
		}
	}
}
