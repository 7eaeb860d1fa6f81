/*
 * Renders its camera into a texture shown on a quad, so the camera's view appears only inside the
 * rectangle topLeft–bottomRight around this object. Init runs once in Awake. It builds the texture
 * and material, a quad on renderLayer whose UVs pick out the matching part of the view, and a
 * trigger BoxCollider on colliderLayer over the quad. That collider is exposed as mask. When
 * passMaskToCamera is set, it also becomes that handler's mask, so the handler's raycasts go on
 * only through the visible window.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MaskedViewCamera : MonoBehaviour {
	
	Material material;
	RenderTexture texture;
	public Vector3 topLeft;
	public Vector3 bottomRight;
	public string renderLayer;
	public string colliderLayer;
	
	public Transform parent;
	
	GameObject target;
	
	Collider _mask;
	
	public Collider mask	{
		get { return _mask; }
	}
	
	public CameraInputHandler passMaskToCamera;
	
	void Awake(){
		Init();
	}
	
	/// <summary>
	/// Draws the rectangle's four edges and both diagonals, offset by this object's position.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		Gizmos.DrawLine(transform.position + topLeft, 
		transform.position + bottomRight);
		Gizmos.DrawLine(transform.position + new Vector3(topLeft.x, bottomRight.y, 0), 
		transform.position + new Vector3(bottomRight.x, bottomRight.y, 0));
		Gizmos.DrawLine(transform.position + new Vector3(topLeft.x, topLeft.y, 0), 
		transform.position + new Vector3(bottomRight.x, topLeft.y, 0));
		Gizmos.DrawLine(transform.position + new Vector3(topLeft.x, topLeft.y, 0), 
		transform.position + new Vector3(topLeft.x, bottomRight.y, 0));
		Gizmos.DrawLine(transform.position + new Vector3(bottomRight.x, topLeft.y, 0), 
		transform.position + new Vector3(bottomRight.x, bottomRight.y, 0));
		Gizmos.DrawLine(transform.position + new Vector3(topLeft.x, bottomRight.y, 0), 
		transform.position + new Vector3(bottomRight.x, topLeft.y, 0));
	}
	
	void OnDestroy(){
		if(texture!=null){
			texture.Release();
		}
	}
	
	void Init(){
		//set up the material
		material = new Material(Shader.Find("RenroRel/BlendVertexColor"));
		
		//create the rendering target/texture
		texture = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 0, RenderTextureFormat.ARGB32);
		texture.useMipMap = false;
		texture.anisoLevel = 0;
		texture.filterMode = FilterMode.Bilinear;
		material.mainTexture = texture;
		
		//assign texture to camera
		camera.targetTexture = texture;
		
		//create target game object
		target = new GameObject("Target");
		target.layer = LayerMask.NameToLayer(renderLayer);
		target.transform.parent = this.transform;
		target.transform.localPosition = Vector3.zero;
		
		//create quad mesh
		//the quad has to: width & height
		//the quad has to: be in world space at redefined points in texture space
		
		// we have to calculate the world size of the texture
		Vector3 worldBottomLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
		// The world points of viewport corners (0,0) and (1,1) give the width and height of the
		// whole view in world units.
		Vector3 worldTopRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
		
		float worldPixelWidth = worldTopRight.x-worldBottomLeft.x;
		float worldPixelHeight= worldTopRight.y-worldBottomLeft.y;
		
		float worldWidth = bottomRight.x - topLeft.x;
		float worldHeight = topLeft.y - bottomRight.y;
		
		// These are the offsets of the rectangle's left and top edges from the view's bottom-left;
		// dividing by the view size turns them into UVs. Example: a view spanning x −5..5 with
		// topLeft.x −2 at the origin gives 3/10 = 0.3 on the left and, with width 4, 7/10 = 0.7 on
		// the right. A view spanning y −3..3 with topLeft.y 1 gives 4/6 ≈ 0.67 at the top and,
		// with height 2, 2/6 ≈ 0.33 at the bottom.
		float newWorldXPosition = transform.position.x + topLeft.x - worldBottomLeft.x;
		float newWorldYPosition = transform.position.y + topLeft.y - worldBottomLeft.y;
		
		QuadData data = new QuadData();
		data.topLeft = new VertData(new Vector3(topLeft.x, topLeft.y, .5f), new Vector2(newWorldXPosition/worldPixelWidth, newWorldYPosition/worldPixelHeight), Color.white);
		data.topRight =new VertData(new Vector3(bottomRight.x, topLeft.y, .5f), new Vector2((newWorldXPosition+worldWidth)/worldPixelWidth, newWorldYPosition/worldPixelHeight), Color.white);
		data.bottomRight = new VertData(new Vector3(bottomRight.x, bottomRight.y, .5f), new Vector2((newWorldXPosition+worldWidth)/worldPixelWidth, (newWorldYPosition-worldHeight)/worldPixelHeight), Color.white);
		data.bottomLeft = new VertData(new Vector3(topLeft.x, bottomRight.y, .5f), new Vector2(newWorldXPosition/worldPixelWidth, (newWorldYPosition-worldHeight)/worldPixelHeight), Color.white);
		
		
		Mesh mesh = new Mesh();
		data.CreateTo(ref mesh);
		
		//add components
		target.AddComponent<MeshRenderer>().material = material;
		target.AddComponent<MeshFilter>().mesh = mesh;
		
		//create _mask GameObject
		GameObject maskTarget = new GameObject("TargetCollider");
		maskTarget.layer = LayerMask.NameToLayer(colliderLayer);
		maskTarget.transform.parent = target.transform;
		maskTarget.transform.localPosition = Vector3.zero;
		
		// The collider is a trigger sized from the quad data, centred halfway across and down from
		// topLeft, at the quad's z of 0.5.
		this._mask = maskTarget.AddComponent<BoxCollider>();
		maskTarget.GetComponent<BoxCollider>().size = new Vector3(data.meshWidth, data.meshHeight, 0.1f);
		maskTarget.GetComponent<BoxCollider>().isTrigger = true;		
		maskTarget.GetComponent<BoxCollider>().center = new Vector3(topLeft.x + (data.meshWidth*.5f), topLeft.y - (data.meshHeight*.5f), 0.5f);
		
		if(passMaskToCamera != null){
            passMaskToCamera.mask = maskTarget.GetComponent<BoxCollider>();
        }
		
		// Reparented last; Unity keeps the world position when the parent changes, so the quad
		// stays where it was built.
		if(parent!=null)target.transform.parent = parent;
	}
}
