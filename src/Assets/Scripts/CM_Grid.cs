/*
 * Draws a gray reference grid as an editor gizmo, when m_GrigliaDiRiferimento is set, with lines
 * spaced by width and height and shifted by offset around the scene camera.
 */
using UnityEngine;

public class CME_Grid : MonoBehaviour {
	public	bool m_GrigliaDiRiferimento = true;
	public float width = 2.0f;
	public float height = 2.0f;
	public Vector2 offset = new Vector2(0.0f,0.0f);
	public Color color = new Color(0.4f,0.4f,.4f,1.0f);

	void OnDrawGizmos(){
		if(m_GrigliaDiRiferimento == true)
		{
		Vector3 position = Camera.current.transform.position;
		
		Gizmos.color = color;
		
		float y = position.y - 800;
		
		while (y < position.y + 800) {
			// Floor snaps each line to a multiple of height before adding offset, so lines stay
			// fixed in world space as the camera moves; with height 2, y = 5.3 gives 4.
			Gizmos.DrawLine(new Vector3(-1000000, Mathf.Floor(y / height) * height + offset.y, 0),
			                new Vector3(1000000, Mathf.Floor(y / height) * height + offset.y, 0));
			y += height;
		}
		
		float x = position.x - 1200;
		
		while (x < position.x + 1200) {
			Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width + offset.x, -1000000, 0),
			                new Vector3(Mathf.Floor(x / width) * width + offset.x, 1000000, 0));
			x += width;
		}
		}
	}
}
