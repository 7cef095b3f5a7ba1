/*
 * A collection tag showing one piece kind and its cost. SetupItem adds a grayed copy of the prefab
 * and takes the prefab's name, so GameManager matches tags to cleared pieces by name. SetCollected
 * colours the copy and the cost text and shows the background.
 */
using UnityEngine;

public class PuzzlePieceCollect : MonoBehaviour
{
	public TextMesh CostDisplay;
	public GameObject CostBackground;

	public bool IsCollected {get; set;}

	private PuzzlePiece mIconPiece;
	private int mCostValue;
	private int mIconIndex;

	private static Color LIGHT_BLUE_COLOR = new Color(0.71f, 0.86f, 0.92f);
	private static Color DISABLE_COLOR = new Color(0.7f, 0.7f, 0.7f);

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//-- Methods.
	public void SetupItem(PuzzlePiece icon_piece, int icon_index, Vector3 new_position)
	{
		transform.localPosition = new_position;
		// PuzzleCreator reads this index back to choose which prefab to spawn on the board.
		mIconIndex = icon_index;

		PuzzlePiece new_piece = (PuzzlePiece) Object.Instantiate(icon_piece);
		new_piece.transform.parent = transform;
		new_piece.transform.localPosition = Vector3.zero;
		new_piece.SetColorMode(ColorMode.GRAY);
		// With its collider off, the icon copy takes no hits meant for board pieces.
		new_piece.collider.enabled = false;
		name = icon_piece.name;

		mIconPiece = new_piece;
		mCostValue = new_piece.Cost;
		CostBackground.active = false;

		CostDisplay.renderer.material.color = DISABLE_COLOR;
		CostDisplay.text = mCostValue.ToString();

		IsCollected = false;
	}

	public void SetCollected()
	{
		IsCollected = true;
		CostBackground.active = true;
		
		GetPiece().SetColorMode(ColorMode.COLOR);
		CostDisplay.renderer.material.color = LIGHT_BLUE_COLOR;
	}

	public int GetIconIndex()
	{
		return mIconIndex;
	}

	public PuzzlePiece GetPiece()
	{
		return mIconPiece;
	}
	
	public void DestroySelf()
	{
		Object.Destroy(this.gameObject);
	}
}
