using UnityEngine;

/// <summary>
/// The gem: it spins, and the rider takes it once the run reaches its place on the path.
/// </summary>
public class rotate : MonoBehaviour {
	public float mPosPerccentage;
	private Controller mController;

	void Start () {
		mController = (Controller)FindObjectOfType(typeof(Controller));
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 90 * Time.deltaTime, 0);
		if (!mController.isEndGame() && mController.getCurrentPercentage() >= mPosPerccentage) {
			kCommon.addGem(1);
			Destroy(gameObject);
			mController.PlayGotStar();
		}
	}
}
