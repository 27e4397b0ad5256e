/*
 * Freehand line drawing with immediate-mode GL. While the left mouse button is held, Update turns
 * the cursor into a point in the local space of a helper GameObject and adds a segment from the
 * previous point. Near earlier points it sometimes adds faint connecting segments as well. Arrow
 * keys rotate the helper, and OnPostRender draws both segment arrays under its transform, so the
 * drawing turns with it. C resets the rotation and clears both arrays.
 */
using UnityEngine;

public class LinesGL : MonoBehaviour
{

	public Shader shader;

	static Material m;
	private GameObject g;

	/// <summary>
	/// Flat vertex lists read two at a time by GL.LINES: lp holds the stroke segments and sp the
	/// faint connecting ones, so both lengths stay even.
	/// </summary>
	Vector3[] lp; Vector3[] sp;

	float speed = 100.0f;

	/// <summary>
	/// Previous cursor point. Vector3.zero means no stroke is in progress, so a point that lands
	/// exactly on the origin also restarts the stroke.
	/// </summary>
	Vector3 s = new Vector3();

	private GUIStyle labelStyle;
	private GUIStyle linkStyle;

	void Start()
	{
		labelStyle = new GUIStyle();
		labelStyle.normal.textColor = Color.black;
		linkStyle = new GUIStyle();
		linkStyle.normal.textColor = Color.blue;

		m = new Material(shader);
		g = new GameObject("g");

		lp = new Vector3[0];
		sp = new Vector3[0];
	}

	private void processInput ()
	{
		float axis = speed * Time.deltaTime;
		// At 60 fps a frame rotates 100 × (1/60) ≈ 1.67 degrees, or about 0.17 with Shift held.
		if ( Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift) ) axis *= 0.1f;

		if ( Input.GetKey(KeyCode.UpArrow) ) g.transform.Rotate(-axis, 0, 0);
		if ( Input.GetKey(KeyCode.DownArrow) ) g.transform.Rotate(axis, 0, 0);
		if ( Input.GetKey(KeyCode.LeftArrow) ) g.transform.Rotate(0, -axis, 0);
		if ( Input.GetKey(KeyCode.RightArrow) ) g.transform.Rotate(0, axis, 0);

		if ( Input.GetKeyDown(KeyCode.C) ) {
			g.transform.rotation = Quaternion.identity;
			lp = new Vector3[0];
			sp = new Vector3[0];
		}
	}

	void Update()
	{
		processInput();

		if ( Input.GetMouseButton(0) == true ) {
			Vector3 p = GetNewPoint();
			if ( s != Vector3.zero ) {

				// Steps by two so only the start point of each stroke segment is tested; a start
				// within 1 unit of the new point gets a faint segment about 10% of the time.
				for ( int i = 0; i < lp.Length; i += 2 ) {
					float d = Vector3.Distance(lp[i], p);
					if ( d < 1f && Random.value > 0.9f ) {
						sp = AddLine(sp, lp[i], p, false);
					}
				}
				lp = AddLine(lp, s, p, false);

			}
			s = p;
		} else {
			s = Vector3.zero;
		}
	}

	//누르고 땜
	void Update1 ()
	{
		processInput();

		if ( Input.GetMouseButtonDown(0) == true ) {
			s = GetNewPoint();
		}

		Vector3 p;
		bool wasPressed = Input.GetMouseButton(0);
		if ( wasPressed ) {
			p = GetNewPoint();
			lp = AddLine(lp, s, p, true);
		}

		if ( Input.GetMouseButtonUp(0) == true ) {
			p = GetNewPoint();
			lp = AddLine(lp, s, p, false);
		}
	}

	/// <summary>
	/// Appends segment s–e by growing the array by two slots. With tmp true on a non-empty array,
	/// it overwrites the last pair instead; for example, length 6 writes indices 4 and 5.
	/// </summary>
	private Vector3[] AddLine (Vector3[] l, Vector3 s, Vector3 e, bool tmp)
	{
		int ol = l.Length;
		if ( !tmp || ol == 0 ) { l = resizeVertices(l, 2); } else { ol -= 2; }
		l[ol] = s; l[ol + 1] = e;
		return l;
	}

	private Vector3[] resizeVertices (Vector3[] ovs, int ns)
	{
		Vector3[] nvs = new Vector3[ovs.Length + ns];
		for ( int i = 0; i < ovs.Length; i++ ) { nvs[i] = ovs[i]; }
		return nvs;
	}

	private Vector3 GetNewPoint ()
	{
        // The depth passed in is the camera's negated z, so a camera on the z axis facing the
        // origin yields points on the z = 0 plane; mapping into g's local space then undoes its
        // rotation.
        return g.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1)));
    }

	/// <summary>
	/// Unity calls OnPostRender only when this component sits on a camera; it draws after that
	/// camera renders, so the lines sit over the scene.
	/// </summary>
	private void OnPostRender()
	{
		m.SetPass(0);
		GL.PushMatrix();
		GL.MultMatrix(g.transform.transform.localToWorldMatrix);

		GL.Begin(GL.LINES);

		GL.Color(new Color(0f,0f,0f,.4f));
		for (int i=0; i < lp.Length; i++ ) {
			GL.Vertex3(lp[i].x, lp[i].y, lp[i].z);
		}

		GL.Color(new Color(0f,0f,0f,.1f));
		for ( int i = 0; i < sp.Length; i++ ) {
			GL.Vertex3(sp[i].x, sp[i].y, sp[i].z);
		}

		GL.End();
		GL.PopMatrix();
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 300, 24), "GL. Cursor keys to rotate (with Shift for slow)", labelStyle);
		int a = lp.Length + sp.Length;
		GUI.Label(new Rect(10, 26, 300, 24), "Pushing " + a + " vertices. 'C' to clear", labelStyle);

		GUI.Label(new Rect(10, Screen.height - 20, 250, 24), ".Inspired by a demo from ", labelStyle);
		if ( GUI.Button(new Rect(150, Screen.height - 20, 300, 24), "sampleauthor", linkStyle) ) {
			Application.OpenURL("http://sampleauthor.example/lab/javascript/harmony/");
		}
	}
}
