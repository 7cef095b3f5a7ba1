/*
 * Floating score text: once InitExplosion sets the number, each frame the text rises, grows,
 * drifts slightly sideways and fades, then destroys itself when fully transparent.
 */
using UnityEngine;

public class ExplosionText : MonoBehaviour
{
	public TextMesh MyText;

	private float mRandDir = 0.0f;
	private bool isReady = false;

	private float mSizeIncrement = 2.0f;
	private float mPosIncrement = 12.0f;
	private float mColorAlpha = 1f;

	void Start ()
	{
		// Random.value lies in [0, 1], so the sideways drift rate falls between -0.05 and 0.05
		// units per second on x and z.
		mRandDir = (Random.value-0.5f) /10.0f;
	}

	void Update ()
	{
		if(isReady)
		{
			float aDelta = mColorAlpha * Time.deltaTime;
			float sDelta = mSizeIncrement * Time.deltaTime;
			float pDelta = mPosIncrement * Time.deltaTime;
			float xDelta = mRandDir * Time.deltaTime;

			transform.position += new Vector3(xDelta, pDelta, xDelta);
			transform.localScale += new Vector3(sDelta, sDelta, sDelta);
			renderer.material.color = new Color(
				renderer.material.color.r,
				renderer.material.color.g,
				renderer.material.color.b , renderer.material.color.a - aDelta);

			// Alpha drops by 1 per second, so text that starts fully opaque lasts about one
			// second.
			if(renderer.material.color.a < 0)
			{
				Object.Destroy(this.gameObject);
			}
		}
	}

	public void InitExplosion(int p_cost)
	{
		MyText.text = p_cost.ToString();
		isReady = true;
	}
	
}
