/*
 * A board piece whose name is its kind for matching and whose IndexCol and IndexRow track its grid
 * cell. Tweens and the selector use its destination position. When flagged for destruction it
 * fades over Update frames and destroys itself, and tween completion hands it back to
 * GameManager.EndMovement.
 */
using UnityEngine;

public class PuzzlePiece : SimpleButton
{
	public int Cost;
	public int IndexCol;
	public int IndexRow;

	private Vector3 mDestinationPos;
	private int mItemIndex;
	private GameManager mGameManager;


	//-- Internal variables.
	private float mGrayAmt = 0f;
	private float mBrightAmt = 1f;
	private float mAlphaAmt = 1f;
	private bool toDestroy = false;

	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();

		if(toDestroy)
		{
			// Both rates are 4 per second, so a fully opaque piece fades out in 0.25 seconds.
			mGrayAmt += 4.0f * Time.deltaTime;
			mAlphaAmt -= 4.0f * Time.deltaTime;
			if(renderer.material.HasProperty("_GrayAmount")){	
				renderer.material.SetFloat("_GrayAmount", mGrayAmt);
			}
			if(renderer.material.HasProperty("_AlphaAmount")){	
				renderer.material.SetFloat("_AlphaAmount", mAlphaAmt);
			}

			if(mAlphaAmt <= 0f)
			{
				iTween.Stop(this.gameObject);
				Object.Destroy(this.gameObject);
			}
		}
	}

	//-- Method
	public void SetupItem(GameManager my_manager, int idx_col, int idx_row, string type_name, 
	                      float new_scale,
	                      Vector3 new_position)
	{
		mGameManager = my_manager;
		// The kind name drives all matching and collection lookups, so it is copied from the
		// prefab rather than kept from the clone.
		name = type_name;
		IndexCol = idx_col;
		IndexRow = idx_row;
		transform.localPosition = new_position;
		mDestinationPos = new_position;
		// Base scale is 16; with ratio 9/7 it becomes about 20.6, and a ratio of zero or below
		// keeps 16.
		if(new_scale > 0f)
		{
			transform.localScale = new Vector3(16.0f, 16.0f, 16.0f) * new_scale;
		}
		else
		{
			transform.localScale = new Vector3(16.0f, 16.0f, 16.0f);
		}
	}

	public void UpdateIndex(int idx_col, int idx_row)
	{
		IndexCol = idx_col;
		IndexRow = idx_row;
	}

	public void SetDestination(int col_pos, int row_pos)
	{
		IndexCol = col_pos;
		IndexRow = row_pos;

		mDestinationPos = new Vector3(PuzzleHelper.GetPosX(col_pos), PuzzleHelper.GetPosY(row_pos), 0.0f);
	}

	public Vector3 GetDestination()
	{
		return mDestinationPos ;
	}

	public Vector3 DropDown(float y_drop_spacing)
	{
		// Moves one row down in indices and one spacing down in position, and returns the result
		// as the tween target.
		IndexRow--;

		mDestinationPos -= new Vector3(0, y_drop_spacing);
		return mDestinationPos;
	}

	public void SetDestroy()
	{
		toDestroy = true;

		// With the collider disabled, a fading piece no longer takes collider hits.
		collider.enabled = false;

		//-- create explosion
		GameObject ep_gameObj = (GameObject) Resources.Load("ExplodeText");
		// The cost text spawns at the piece's position moved one unit along negative z.
		ExplosionText ep_obj = ((GameObject) Object.Instantiate(ep_gameObj, transform.position  - Vector3.forward,
		                                                        ep_gameObj.transform.rotation)).GetComponent<ExplosionText>();
		ep_obj.InitExplosion(Cost);

	}

	public void SetColorMode(ColorMode new_color)
	{
		// Sets the gray, brightness and alpha levels, then writes each one only where the
		// material's shader has that property.
		switch(new_color)
		{
		case ColorMode.HIDDEN:
			mGrayAmt = 0f;
			mBrightAmt = 1f;
			mAlphaAmt = 0f;
			break;
		case ColorMode.GRAY:
			mGrayAmt = 1f;
			mBrightAmt = 0.6f;
			mAlphaAmt = 1f;
			break;
		case ColorMode.WHITE:
			mGrayAmt = 1f;
			mBrightAmt = 1f;
			mAlphaAmt = 1f;
			break;
		case ColorMode.COLOR:
		default:
			mGrayAmt = 0f;
			mBrightAmt = 1f;
			mAlphaAmt = 1f;
			break;
		}

		if(renderer.material.HasProperty("_GrayAmount")){	renderer.material.SetFloat("_GrayAmount", mGrayAmt);}
		if(renderer.material.HasProperty("_BrightAmount")){	renderer.material.SetFloat("_BrightAmount", mBrightAmt);}
		if(renderer.material.HasProperty("_AlphaAmount")){	renderer.material.SetFloat("_AlphaAmount", mAlphaAmt);}
	}

	public override void HandleTouchHit()
	{
		base.HandleTouchHit();
	}

	public void MoveComplete()
	{
		mGameManager.EndMovement(this);
	}

	public void SwapComplete()
	{
		mGameManager.EndMovement(this);
	}

	public void DestroySelf()
	{
		Object.Destroy(this.gameObject);
	}
}
