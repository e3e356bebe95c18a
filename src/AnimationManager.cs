using UnityEngine;

/// <summary>
/// Drives the rider and sled Animation components from fixed clip slots; Controller fills
/// m_animation with the stick at index 0 and the sled at index 1.
/// </summary>
public class AnimationManager : MonoBehaviour {
	
	public AnimationClip[] m_Ani_stick;
	public AnimationClip[] m_Ani_car;
	public Animation[]     m_animation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayAnimation(GameAnimation iType)
	{
		switch (iType){
			case GameAnimation.Jump:
			m_animation[1].Stop();
			m_animation[1].Play( m_Ani_car[1].name);
			// CompleteOthers starts the looping running clip again only after the jump clip ends;
			// queued behind the running clip, the jump would never play.
			m_animation[1].PlayQueued( m_Ani_car[0].name, QueueMode.CompleteOthers );
			break;

			case GameAnimation.GameOver:
			m_animation[0].Stop();
			m_animation[0].Play( m_Ani_stick[2].name );
			m_animation[1].Stop();
			m_animation[1].Play( m_Ani_car[2].name );
			break;

			default:
			m_animation[0].Play( m_Ani_stick[0].name );
			m_animation[1].Play( m_Ani_car[0].name );
			break;
		}
	}

	public void changeSpeed(GameAnimation iType, float speed){

		switch (iType){
			case GameAnimation.Jump:
			// Jump and GameOver change only the stick clip speed; only the default case scales
			// both rider and sled.
			m_animation[0][ m_Ani_stick[1].name].speed = speed;
			break;
			
			case GameAnimation.GameOver:
			m_animation[0][ m_Ani_stick[2].name].speed = speed;
			break;
			
			default:
			m_animation[0][ m_Ani_stick[0].name].speed = speed;
			m_animation[1][ m_Ani_car[0].name].speed = speed;
			break;
		}
	}

	public enum GameAnimation{
		Running,
		Jump,
		GameOver
	}
}
