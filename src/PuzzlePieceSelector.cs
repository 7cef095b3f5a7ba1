using UnityEngine;

public class PuzzlePieceSelector : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ShowSelector(Vector3 active_position)
	{
		// One unit behind the piece so the selector draws under it.
		transform.localPosition = active_position + Vector3.forward;
		gameObject.active = true;
	}

	public void HideSelector()
	{
		gameObject.active = false;
	}
}
