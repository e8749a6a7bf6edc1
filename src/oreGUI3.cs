/*
 * Draws a whole 2D interface as one Unity mesh of textured quads. init builds the mesh with a
 * fixed number of four-vertex planes, and setTexParams fills an atlas table with the corner UVs of
 * each texture ID. Most draw calls write one quad's corners, colour and UVs into shared arrays at
 * slot plane_id and then advance it. Update copies those arrays into the mesh each frame while
 * activing is set, so a frame shows whatever Clear and the draw calls after it left there. Text,
 * number and time helpers place glyph quads using lookup and kerning tables built in Start, and
 * the touch checks reuse the stored corners of quads drawn by drawTex_NX.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start must run before Clear, drawTex_NX or any text helper, because they use btnID and the
/// character tables. init must run before any draw call, because the vertex arrays and uvParams are
/// created there.
/// </summary>
public class oreGUI3 : MonoBehaviour {
	
	/// <summary>
	/// Set once by init. The last slot, maxPlaneNum-1, is the one fade writes to.
	/// </summary>
	int maxPlaneNum;		// 利用可能な板ポリの最大枚数

	/// <summary>
	/// Stays null until init, and Update skips the upload while it is null.
	/// </summary>
	Mesh mesh;
	MeshFilter meshFilter;
	/// <summary>
	/// Holds one row per texture ID with ten columns. Columns 0-7 hold the UVs of the top-left,
	/// top-right, bottom-right and bottom-left corners in pairs, column 8 the width-to-height ratio
	/// and column 9 the pixel width, as setTexParams writes them. The row count is maxTexAtlas, so
	/// every texID used must be below it.
	/// </summary>
	float[,] uvParams;
	/// <summary>
	/// Plane i owns vertices 4i to 4i+3. In most draw methods corner 0 is top-right, 1 bottom-left,
	/// 2 top-left and 3 bottom-right, and the uv and colors arrays use the same indices.
	/// </summary>
	Vector3[] vertices;
	/// <summary>
	/// Holds six indices per plane, built once in CreatePlanes and never changed afterwards.
	/// </summary>
	int[] triangles;
	Vector2[] uv;						
	Color[] colors;			// 板ポリ枚数 * ４コ

	
	/// <summary>
	/// Only setTexParams and setTexParams2X read this, so it must be set before atlas entries are
	/// registered. Changing it later leaves existing rows in the old scale.
	/// </summary>
	public float texSize = 1024.0f;	// 使用テクスチャ一辺のサイズ（テクセル単位）
	
	/// <summary>
	/// Maps a caller-chosen button number (0-999) to the plane slot that drawTex_NX last wrote for
	/// it, which touch_chk and touch_chkN read back. Clear sets every entry to 0.
	/// </summary>
	int[] btnID;
	/// <summary>
	/// Gives each character's glyph offset in the main strip, which is its index in the character
	/// list built in Start. So '.' is 0, digits are 2 to 11, ':' is 12, '?' is 13, 'A'-'Z' are
	/// 14-39 and space is 40.
	/// </summary>
	Dictionary<string, int> eigo;
	/// <summary>
	/// Gives each character an advance factor, 1.0 unless changed in Start. It scales both the step
	/// to the next glyph and the centring shift of the current one.
	/// </summary>
	Dictionary<string, float> kerning;
	/// <summary>
	/// Second strip, holding only digits 0-9 (offsets 0-9), ':' (10) and '.' (11). The bigmen text
	/// methods use it.
	/// </summary>
	Dictionary<string, int> eigo2;
	Dictionary<string, float> kerning2;

	/// <summary>
	/// Makes init run once; later calls with other sizes are ignored.
	/// </summary>
	bool inited = false;
	/// <summary>
	/// While false, Update stops copying the arrays, so the mesh keeps showing the last uploaded
	/// frame even as draw calls continue to edit the arrays.
	/// </summary>
	public bool activing = true;
	
	/// <summary>
	/// Next free plane slot for the sequential draw methods. It starts at 0 until the first Clear,
	/// which puts it at 20. Drawing past maxPlaneNum slots throws IndexOutOfRangeException.
	/// </summary>
	int plane_id;
	/// <summary>
	/// Next slot for drawObi_oku2, counting up from 0 after Clear. Slots 0-19 lie below where
	/// plane_id restarts, so more than 20 such calls reach slots the sequential draws also use.
	/// </summary>
	int okuID;


	/// <summary>
	/// Builds the button table and the two character tables. Any character outside a table makes
	/// the text methods that use it throw KeyNotFoundException; lowercase letters, for example, are
	/// not in either table.
	/// </summary>
	void Start () {
		btnID = new int[1000];
		for(int a=0; a<btnID.Length;a+=1) {
			btnID[a] = 0;	
		}
		
		eigo = new Dictionary<string, int>();
		kerning = new Dictionary<string, float>();
		// Each character's position in this string becomes its glyph offset from startTexID.
		string mojis = "./0123456789:?ABCDEFGHIJKLMNOPQRSTUVWXYZ ";
		for(int a=0;a<mojis.Length;a+=1) {
			eigo.Add(mojis.Substring(a,1),a);
			kerning.Add(mojis.Substring(a,1),1.0f);
		}		
		eigo2 = new Dictionary<string, int>();
		kerning2 = new Dictionary<string, float>();
		mojis = "0123456789:.";
		for(int a=0;a<mojis.Length;a+=1) {
			eigo2.Add(mojis.Substring(a,1),a);
			kerning2.Add(mojis.Substring(a,1),1.0f);
		}	
		
		// A factor above 1 widens a character's cell. With W at 1.4 and a step of 1, the next
		// glyph starts 1.4 later, and W's own centre moves right by 0.2, since the shift is -(1 -
		// 1.4) * 0.5.
		kerning["W"]=1.4f;
		kerning2["W"]=1.4f;
		
		// Narrow characters get factors below 1. With a step of 1, a space advances only 0.45.
		kerning[" "]=0.45f;
		kerning["."]=0.66f;
		kerning[":"]=0.66f;
		kerning["M"]=1.24f;
		kerning["I"]=0.84f;
		kerning["T"]=0.94f;
		


	}
	
	/// <summary>
	/// Creates the MeshFilter and a mesh with mpn planes (4*mpn vertices), plus an atlas table with
	/// maxTexAtlas rows. A Unity mesh uses 16-bit indices by default, which allows up to 65535
	/// vertices; the default of 16000 planes uses 64000. init adds no MeshRenderer, so the
	/// GameObject needs one for the mesh to show.
	/// </summary>
	public void init(int mpn = 16000, int maxTexAtlas = 1000) {
		if(!inited) {
			maxPlaneNum = mpn;
			meshFilter = gameObject.AddComponent<MeshFilter>();
			mesh = CreatePlanes(maxPlaneNum);
			meshFilter.mesh = mesh;
			uvParams = new float[maxTexAtlas,10];
			inited = true;
		}
	}
	
	/// <summary>
	/// Sends the three per-vertex arrays to the mesh every frame; triangles are fixed and not
	/// resent. Draw calls only edit the C# arrays, so their results appear after the next pass
	/// through here.
	/// </summary>
	void Update() {
		if(activing) {
			if(mesh) {
                mesh.vertices = vertices;
                mesh.colors = colors;
                mesh.uv = uv;	
			}
		}
	}
	
	/// <summary>
	/// Covers the area from -15.5 to 15.5 on both axes with one quad, tinted black with alpha alp
	/// and textured from atlas entry 300. It always uses the last plane slot, so calling it twice
	/// before the next Update keeps only the second fade.
	/// </summary>
	public void fade(float alp) {
		float trans_x=0.0f;
		float trans_y=0.0f;
		float x_hei = 15.5f;

		float x1 = trans_x + x_hei;
		float x2 = trans_x - x_hei;
		float x3 = trans_x - x_hei;
		float x4 = trans_x + x_hei;
		float y1 = trans_y + x_hei;
		float y2 = trans_y - x_hei;
		float y3 = trans_y + x_hei;
		float y4 = trans_y - x_hei;
		
		int pln_id = maxPlaneNum-1;
		vertices[pln_id*4]	 	= new Vector3(x1, y1);
		vertices[pln_id*4+1] 	= new Vector3(x2, y2);
		vertices[pln_id*4+2] 	= new Vector3(x3, y3);
		vertices[pln_id*4+3] 	= new Vector3(x4, y4);
		colors[pln_id*4] = colors[pln_id*4+1] = colors[pln_id*4+2] = colors[pln_id*4+3] = new Color(0f,0f,0f,alp);
		
		// Entry 300 is also the narrow glyph that drawscore inserts, so it must be registered
		// before fade runs.
		int texID = 300;
		uv[pln_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[pln_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[pln_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[pln_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);

      	plane_id+=1;
	}
	
	/// <summary>
	/// Collapses every plane to the origin so it covers no area, then resets the button table and
	/// both slot counters. Colours and UVs are left as they were, and the next draw into a slot
	/// replaces them. plane_id restarts at 20, so after a Clear slots 0-19 are reached only by
	/// drawObi_oku and drawObi_oku2.
	/// </summary>
	public void Clear() {
		for(int i=0; i<maxPlaneNum; i+=1) {
			vertices[i*4] = vertices[i*4+1] = vertices[i*4+2] = vertices[i*4+3] = Vector3.zero;
		}
		for(int i=0; i<30; i+=1) {
			vertices[i*4] = vertices[i*4+1] = vertices[i*4+2] = vertices[i*4+3] = Vector3.zero;
		}
		for(int i=0; i<btnID.Length;i+=1) {
			btnID[i] = 0;	
		}
		okuID = 0;
		plane_id = 20;
	}

	/// <summary>
	/// Fills a quad whose fourth corner repeats p1, so the second triangle (corners 3, 1, 0) has
	/// zero area and only p1-p2-p3 shows. All four UVs point at the single atlas spot (0.97, 0.8),
	/// giving a flat fill.
	/// </summary>
	public void drawTri (Vector2 p1,Vector2 p2,Vector2 p3,Color col = default(Color)) {
		float x1 = p1.x;
		float x2 = p2.x;
		float x3 = p3.x;
		float x4 = p1.x;
		float y1 = p1.y;
		float y2 = p2.y;
		float y3 = p3.y;
		float y4 = p1.y;
		
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		// Each channel comes from Random.Range: red up to 0.14, green up to 0.33, blue up to 0.73.
		// The whole Color, alpha included, is then multiplied by 0.54, so alpha is 0.54 and red is
		// at most about 0.076.
		col = new Color(Random.Range(0.0f,0.14f),Random.Range(0.0f,0.33f),Random.Range(0.0f,0.73f))*0.54f;
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		
		uv[plane_id*4+2] 		= new Vector2(0.97f,0.8f);
		uv[plane_id*4] 		= new Vector2(0.97f,0.8f);
		uv[plane_id*4+3] 	= new Vector2(0.97f,0.8f);
		uv[plane_id*4+1] 	= new Vector2(0.97f,0.8f);
		plane_id+=1;	
	}
	
	/// <summary>
	/// Builds the same degenerate quad as drawTri but keeps the caller's colour, white when left at
	/// default. It samples atlas entry 250, which must have been registered first.
	/// </summary>
	public void drawTriCol (Vector2 p1,Vector2 p2,Vector2 p3,Color col = default(Color)) {
		float x1 = p1.x;
		float x2 = p2.x;
		float x3 = p3.x;
		float x4 = p1.x;
		float y1 = p1.y;
		float y2 = p2.y;
		float y3 = p3.y;
		float y4 = p1.y;
		
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;		
		uv[plane_id*4+2] 		= new Vector2(0.97f,0.8f);
		uv[plane_id*4] 		= new Vector2(0.97f,0.8f);
		uv[plane_id*4+3] 	= new Vector2(0.97f,0.8f);
		uv[plane_id*4+1] 	= new Vector2(0.97f,0.8f);
		
		uv[plane_id*4+2] 		= new Vector2(uvParams[250,0],uvParams[250,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[250,2],uvParams[250,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[250,4],uvParams[250,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[250,6],uvParams[250,7]);
		plane_id+=1;	
	}
	
	/// <summary>
	/// Centres a quad on (x, y) with height sca*asp and width sca times the entry's width-to-height
	/// ratio. A 256x128 entry at sca 1 and asp 1 spans 2 by 1.
	/// </summary>
	public void drawTex (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color)) {
	  	float x1 = x+sca*uvParams[texID,8]*0.5f;
	  	float x2 = x-sca*uvParams[texID,8]*0.5f;
	  	float x3 = x-sca*uvParams[texID,8]*0.5f;
	  	float x4 = x+sca*uvParams[texID,8]*0.5f;
	  	float y1 = y+sca*0.5f*asp;
	  	float y2 = y-sca*0.5f*asp;
	  	float y3 = y+sca*0.5f*asp;
	  	float y4 = y-sca*0.5f*asp;
  		
		// Rotates each corner about (x, y) by rot degrees counter-clockwise with the standard 2D
		// rotation; a rot of exactly 0 skips the trigonometry. Example at 90 degrees: the
		// top-right offset (w, h) becomes (-h, w).
		if (rot != 0.0f) {
	  		rot = rot * Mathf.PI / 180.0f;
	 		float q1=(Mathf.Cos(rot)*((x1-x))-Mathf.Sin(rot)*((y1-y)));
	  		float q2=(Mathf.Cos(rot)*((x2-x))-Mathf.Sin(rot)*((y2-y)));				
	  		float q3=(Mathf.Cos(rot)*((x3-x))-Mathf.Sin(rot)*((y3-y)));
	  		float q4=(Mathf.Cos(rot)*((x4-x))-Mathf.Sin(rot)*((y4-y)));	 
	  		float q11=(Mathf.Cos(rot)*((y1-y))+Mathf.Sin(rot)*((x1-x)));	 
	  		float q21=(Mathf.Cos(rot)*((y2-y))+Mathf.Sin(rot)*((x2-x)));
	 		float q31=(Mathf.Cos(rot)*((y3-y))+Mathf.Sin(rot)*((x3-x)));
	 		float q41=(Mathf.Cos(rot)*((y4-y))+Mathf.Sin(rot)*((x4-x)));            
        	x1 = x+q1;
        	x2 = x+q2;
        	x3 = x+q3;
        	x4 = x+q4;
        	y1 = y+q11;
        	y2 = y+q21;
        	y3 = y+q31;
        	y4 = y+q41; 
		}
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		// default(Color) is (0,0,0,0), so leaving col unset, or passing fully transparent black,
		// draws opaque white.
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		// Each corner takes the UV of the matching atlas corner: slot 2 top-left, slot 0
		// top-right, slot 3 bottom-right, slot 1 bottom-left.
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}	
	/// <summary>
	/// Places a quad by its top-left corner at (x, y), extending wid to the right and hei downward.
	/// The entry's aspect ratio is not used.
	/// </summary>
	public void drawTexNama (int texID, float x, float y, float wid, float hei, Color col = default(Color)) {
	  	float x1 = x+wid;
	  	float x2 = x;
	  	float x3 = x;
	  	float x4 = x+wid;
	  	float y1 = y;
	  	float y2 = y-hei;
	  	float y3 = y;
	  	float y4 = y-hei;
  		
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}
	
	/// <summary>
	/// Records this quad's slot under button number btnID_ before drawing, so a later touch_chk
	/// with the same number tests these corners. Two buttons sharing a number keep only the later
	/// one, and every call that leaves btnID_ at 99 overwrites entry 99.
	/// </summary>
	public void drawTex_NX(int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),bool flipLR = false, bool flipTB = false, int btnID_ = 99) {
		btnID[btnID_] = plane_id;
	  	float x1 = x+sca*uvParams[texID,8]*0.5f;
	  	float x2 = x-sca*uvParams[texID,8]*0.5f;
	  	float x3 = x-sca*uvParams[texID,8]*0.5f;
	  	float x4 = x+sca*uvParams[texID,8]*0.5f;
	  	float y1 = y+sca*0.5f*asp;
	  	float y2 = y-sca*0.5f*asp;
	  	float y3 = y+sca*0.5f*asp;
	  	float y4 = y-sca*0.5f*asp;
		
		// Mirroring swaps which side each corner lands on while the UV assignment stays the same,
		// so the texture appears reversed left to right.
		if(flipLR) {
		  	 x1 = x-sca*uvParams[texID,8]*0.5f;
		  	 x2 = x+sca*uvParams[texID,8]*0.5f;
		  	 x3 = x+sca*uvParams[texID,8]*0.5f;
		  	 x4 = x-sca*uvParams[texID,8]*0.5f;		
		}
		
		// Same swap on the vertical axis, turning the image upside down.
		if(flipTB) {
	  		y1 = y-sca*0.5f*asp;
	  		y2 = y+sca*0.5f*asp;
	  		y3 = y-sca*0.5f*asp;
	  		y4 = y+sca*0.5f*asp;	
		}
  		
		if (rot != 0.0f) {
	  		rot = rot * Mathf.PI / 180.0f;
	 		float q1=(Mathf.Cos(rot)*((x1-x))-Mathf.Sin(rot)*((y1-y)));
	  		float q2=(Mathf.Cos(rot)*((x2-x))-Mathf.Sin(rot)*((y2-y)));				
	  		float q3=(Mathf.Cos(rot)*((x3-x))-Mathf.Sin(rot)*((y3-y)));
	  		float q4=(Mathf.Cos(rot)*((x4-x))-Mathf.Sin(rot)*((y4-y)));	 
	  		float q11=(Mathf.Cos(rot)*((y1-y))+Mathf.Sin(rot)*((x1-x)));	 
	  		float q21=(Mathf.Cos(rot)*((y2-y))+Mathf.Sin(rot)*((x2-x)));
	 		float q31=(Mathf.Cos(rot)*((y3-y))+Mathf.Sin(rot)*((x3-x)));
	 		float q41=(Mathf.Cos(rot)*((y4-y))+Mathf.Sin(rot)*((x4-x)));            
        	x1 = x+q1;
        	x2 = x+q2;
        	x3 = x+q3;
        	x4 = x+q4;
        	y1 = y+q11;
        	y2 = y+q21;
        	y3 = y+q31;
        	y4 = y+q41; 
		}
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;	
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}
	
	/// <summary>
	/// Works like drawTex after moving x by slide, but scales each corner's offset from the centre
	/// by 1 + dist*0.5 on each axis. dist1 to dist4 go to the top-right, bottom-left, top-left and
	/// bottom-right corners. Example: dist1 = (1, 0) pushes the top-right corner 1.5 times as far
	/// out horizontally.
	/// </summary>
	public void drawTex_sl (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color), float slide=0, Vector2 dist1 = default(Vector2)
	,  			Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
  				
  		x += slide;
  				
	  	float x1 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist1.x*0.5f);
	  	float x2 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist2.x*0.5f);
	  	float x3 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist3.x*0.5f);
	  	float x4 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist4.x*0.5f);
	  	float y1 = y+sca*0.5f*asp*(1.0f+dist1.y*0.5f);
	  	float y2 = y-sca*0.5f*asp*(1.0f+dist2.y*0.5f);
	  	float y3 = y+sca*0.5f*asp*(1.0f+dist3.y*0.5f);
	  	float y4 = y-sca*0.5f*asp*(1.0f+dist4.y*0.5f);
  		
		if (rot != 0.0f) {
	  		rot = rot * Mathf.PI / 180.0f;
	 		float q1=(Mathf.Cos(rot)*((x1-x))-Mathf.Sin(rot)*((y1-y)));
	  		float q2=(Mathf.Cos(rot)*((x2-x))-Mathf.Sin(rot)*((y2-y)));				
	  		float q3=(Mathf.Cos(rot)*((x3-x))-Mathf.Sin(rot)*((y3-y)));
	  		float q4=(Mathf.Cos(rot)*((x4-x))-Mathf.Sin(rot)*((y4-y)));	 
	  		float q11=(Mathf.Cos(rot)*((y1-y))+Mathf.Sin(rot)*((x1-x)));	 
	  		float q21=(Mathf.Cos(rot)*((y2-y))+Mathf.Sin(rot)*((x2-x)));
	 		float q31=(Mathf.Cos(rot)*((y3-y))+Mathf.Sin(rot)*((x3-x)));
	 		float q41=(Mathf.Cos(rot)*((y4-y))+Mathf.Sin(rot)*((x4-x)));            
        	x1 = x+q1;
        	x2 = x+q2;
        	x3 = x+q3;
        	x4 = x+q4;
        	y1 = y+q11;
        	y2 = y+q21;
        	y3 = y+q31;
        	y4 = y+q41; 
		}
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;	
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}	

	/// <summary>
	/// Works like drawTex_sl without slide, but with left and right swapped, so the image appears
	/// mirrored horizontally and dist1 now moves the top-left corner.
	/// </summary>
	public void drawTexLR (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),
				Vector2 dist1 = default(Vector2),
  				Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
	  	float x1 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist1.x*0.5f);
	  	float x2 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist2.x*0.5f);
	  	float x3 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist3.x*0.5f);
	  	float x4 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist4.x*0.5f);
	  	float y1 = y+sca*0.5f*asp*(1.0f+dist1.y*0.5f);
	  	float y2 = y-sca*0.5f*asp*(1.0f+dist2.y*0.5f);
	  	float y3 = y+sca*0.5f*asp*(1.0f+dist3.y*0.5f);
	  	float y4 = y-sca*0.5f*asp*(1.0f+dist4.y*0.5f);
  		
		if (rot != 0.0f) {
	  		rot = rot * Mathf.PI / 180.0f;
	 		float q1=(Mathf.Cos(rot)*((x1-x))-Mathf.Sin(rot)*((y1-y)));
	  		float q2=(Mathf.Cos(rot)*((x2-x))-Mathf.Sin(rot)*((y2-y)));				
	  		float q3=(Mathf.Cos(rot)*((x3-x))-Mathf.Sin(rot)*((y3-y)));
	  		float q4=(Mathf.Cos(rot)*((x4-x))-Mathf.Sin(rot)*((y4-y)));	 
	  		float q11=(Mathf.Cos(rot)*((y1-y))+Mathf.Sin(rot)*((x1-x)));	 
	  		float q21=(Mathf.Cos(rot)*((y2-y))+Mathf.Sin(rot)*((x2-x)));
	 		float q31=(Mathf.Cos(rot)*((y3-y))+Mathf.Sin(rot)*((x3-x)));
	 		float q41=(Mathf.Cos(rot)*((y4-y))+Mathf.Sin(rot)*((x4-x)));            
        	x1 = x+q1;
        	x2 = x+q2;
        	x3 = x+q3;
        	x4 = x+q4;
        	y1 = y+q11;
        	y2 = y+q21;
        	y3 = y+q31;
        	y4 = y+q41; 
		}
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}	
	
	/// <summary>
	/// Mirrored counterpart of drawTex_sl: x is shifted by slide, then the corners are built as in
	/// drawTexLR.
	/// </summary>
	public void drawTexLR_sl (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color), float slide = 0,
				Vector2 dist1 = default(Vector2),
  				Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
  				
		x+=slide;
  				
	  	float x1 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist1.x*0.5f);
	  	float x2 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist2.x*0.5f);
	  	float x3 = x+sca*uvParams[texID,8]*0.5f*(1.0f+dist3.x*0.5f);
	  	float x4 = x-sca*uvParams[texID,8]*0.5f*(1.0f+dist4.x*0.5f);
	  	float y1 = y+sca*0.5f*asp*(1.0f+dist1.y*0.5f);
	  	float y2 = y-sca*0.5f*asp*(1.0f+dist2.y*0.5f);
	  	float y3 = y+sca*0.5f*asp*(1.0f+dist3.y*0.5f);
	  	float y4 = y-sca*0.5f*asp*(1.0f+dist4.y*0.5f);
  		
		if (rot != 0.0f) {
	  		rot = rot * Mathf.PI / 180.0f;
	 		float q1=(Mathf.Cos(rot)*((x1-x))-Mathf.Sin(rot)*((y1-y)));
	  		float q2=(Mathf.Cos(rot)*((x2-x))-Mathf.Sin(rot)*((y2-y)));				
	  		float q3=(Mathf.Cos(rot)*((x3-x))-Mathf.Sin(rot)*((y3-y)));
	  		float q4=(Mathf.Cos(rot)*((x4-x))-Mathf.Sin(rot)*((y4-y)));	 
	  		float q11=(Mathf.Cos(rot)*((y1-y))+Mathf.Sin(rot)*((x1-x)));	 
	  		float q21=(Mathf.Cos(rot)*((y2-y))+Mathf.Sin(rot)*((x2-x)));
	 		float q31=(Mathf.Cos(rot)*((y3-y))+Mathf.Sin(rot)*((x3-x)));
	 		float q41=(Mathf.Cos(rot)*((y4-y))+Mathf.Sin(rot)*((x4-x)));            
        	x1 = x+q1;
        	x2 = x+q2;
        	x3 = x+q3;
        	x4 = x+q4;
        	y1 = y+q11;
        	y2 = y+q21;
        	y3 = y+q31;
        	y4 = y+q41; 
		}
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}	
	
	/// <summary>
	/// Places a quad by its bottom-left corner at (x, y), w wide and h tall. The colour is used as
	/// given, so a default colour is (0,0,0,0) and fully transparent.
	/// </summary>
	public void drawObi (int texID, float x, float y, float w, float h, Color col = default(Color)) {
		
	  	float x1 = x+w;
	  	float x2 = x;
	  	float x3 = x;
	  	float x4 = x+w;
	  	float y1 = y+h;
	  	float y2 = y;
	  	float y3 = y+h;
	  	float y4 = y;			
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;		
	}	
	
	/// <summary>
	/// Writes the same kind of quad as drawObi into the explicit slot plnID without advancing
	/// plane_id, so one fixed plane can be redrawn in place. Slots 0-19 are the ones Clear keeps
	/// below plane_id's range.
	/// </summary>
	public void drawObi_oku (int plnID,int texID, float x, float y, float w, float h, Color col = default(Color)) {
		
	  	float x1 = x+w;
	  	float x2 = x;
	  	float x3 = x;
	  	float x4 = x+w;
	  	float y1 = y+h;
	  	float y2 = y;
	  	float y3 = y+h;
	  	float y4 = y;			
			
		vertices[plnID*4]	 	= new Vector3(x1, y1);
		vertices[plnID*4+1] 	= new Vector3(x2, y2);
		vertices[plnID*4+2] 	= new Vector3(x3, y3);
		vertices[plnID*4+3] 	= new Vector3(x4, y4);
		colors[plnID*4] = colors[plnID*4+1] = colors[plnID*4+2] = colors[plnID*4+3] = col;
		uv[plnID*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plnID*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plnID*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plnID*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
	}	
	
	/// <summary>
	/// Appends at okuID instead of plane_id. After Clear these quads fill slots upward from 0, and
	/// 20 fit before reaching slot 20, where plane_id restarts.
	/// </summary>
	public void drawObi_oku2 (int texID, float x, float y, float w, float h, Color col = default(Color)) {
		
	  	float x1 = x+w;
	  	float x2 = x;
	  	float x3 = x;
	  	float x4 = x+w;
	  	float y1 = y+h;
	  	float y2 = y;
	  	float y3 = y+h;
	  	float y4 = y;			
			
		vertices[okuID*4]	 	= new Vector3(x1, y1);
		vertices[okuID*4+1] 	= new Vector3(x2, y2);
		vertices[okuID*4+2] 	= new Vector3(x3, y3);
		vertices[okuID*4+3] 	= new Vector3(x4, y4);
		colors[okuID*4] = colors[okuID*4+1] = colors[okuID*4+2] = colors[okuID*4+3] = col;
		uv[okuID*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[okuID*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[okuID*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[okuID*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
		okuID+=1;		
	}	

	/// <summary>
	/// Draws a centred quad sca tall and sca times the entry ratio wide. rot, asp and the dist
	/// arguments do not enter the calculation, and col is used as given, so the default colour is
	/// transparent.
	/// </summary>
	public void drawTexL (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),
				Vector2 dist1 = default(Vector2),
  				Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
	  	float x1 = x+sca*0.5f*uvParams[texID,8];
	  	float x2 = x-sca*0.5f*uvParams[texID,8];
	  	float x3 = x-sca*0.5f*uvParams[texID,8];
	  	float x4 = x+sca*0.5f*uvParams[texID,8];
	  	float y1 = y+sca*0.5f;
	  	float y2 = y-sca*0.5f;
	  	float y3 = y+sca*0.5f;
	  	float y4 = y-sca*0.5f;
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}	
	
	/// <summary>
	/// Fixes the width at sca and derives the height as sca divided by the entry's width-to-height
	/// ratio; a 256x128 entry at sca 1 becomes 1 wide and 0.5 tall. Only texID, x, y, sca and col
	/// affect the result.
	/// </summary>
	public void drawTexLY (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),
				Vector2 dist1 = default(Vector2),
  				Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
	  	float x1 = x+sca*0.5f;
	  	float x2 = x-sca*0.5f;
	  	float x3 = x-sca*0.5f;
	  	float x4 = x+sca*0.5f;
	  	float y1 = y+sca*0.5f/uvParams[texID,8];
	  	float y2 = y-sca*0.5f/uvParams[texID,8];
	  	float y3 = y+sca*0.5f/uvParams[texID,8];
	  	float y4 = y-sca*0.5f/uvParams[texID,8];
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
		plane_id+=1;
	}
	
	/// <summary>
	/// Fixes the height at sca and widens by the entry ratio, so glyphs from one strip share a
	/// height; the same 256x128 entry at sca 1 becomes 2 wide and 1 tall. rot, asp and the dist
	/// arguments are not used.
	/// </summary>
	public void drawTexLX (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),
				Vector2 dist1 = default(Vector2),
  				Vector2 dist2 = default(Vector2),
  				Vector2 dist3 = default(Vector2),
  				Vector2 dist4 = default(Vector2)) {
	  	float x1 = x+sca*0.5f*uvParams[texID,8];
	  	float x2 = x-sca*0.5f*uvParams[texID,8];
	  	float x3 = x-sca*0.5f*uvParams[texID,8];
	  	float x4 = x+sca*0.5f*uvParams[texID,8];
	  	float y1 = y+sca*0.5f;
	  	float y2 = y-sca*0.5f;
	  	float y3 = y+sca*0.5f;
	  	float y4 = y-sca*0.5f;
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}
	
	/// <summary>
	/// drawTexLX with a horizontal shear: the top corners move right by sca*naname and the bottom
	/// corners move left by the same amount, slanting the glyph. With sca 1 and naname 0.1, the top
	/// edge shifts 0.1 right and the bottom edge 0.1 left. rot and asp are accepted but play no
	/// part in the geometry.
	/// </summary>
	public void drawTexLX_naname (int texID, float x, float y, float sca=1.0f, float rot=0.0f, float asp=1.0f, Color col = default(Color),
				float naname = 0
				) {
	  	float x1 = sca*naname +x+sca*0.5f*uvParams[texID,8];
	  	float x2 = sca*-naname +x-sca*0.5f*uvParams[texID,8];
	  	float x3 = sca*naname +x-sca*0.5f*uvParams[texID,8];
	  	float x4 = sca*-naname +x+sca*0.5f*uvParams[texID,8];
	  	float y1 = y+sca*0.5f;
	  	float y2 = y-sca*0.5f;
	  	float y3 = y+sca*0.5f;
	  	float y4 = y-sca*0.5f;
			
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+1] 	= new Vector3(x2, y2);
		vertices[plane_id*4+2] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		uv[plane_id*4+2] 		= new Vector2(uvParams[texID,0],uvParams[texID,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[texID,2],uvParams[texID,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[texID,4],uvParams[texID,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[texID,6],uvParams[texID,7]);
      	plane_id+=1;
	}
	
	/// <summary>
	/// Draws the decimal digits of num left to right, the first centred at x and each next one
	/// sca*sp further right, using atlas entry startTexID plus the digit value. A negative num
	/// throws FormatException when int.Parse meets the '-'.
	/// </summary>
	public void drawNumL (int startTexID, int num, float x,float y, float sca, float sp) {
		sp = sca * sp;
		string numStr = num.ToString();
		int numLen = numStr.Length;
		
		int strcount=0; 
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + int.Parse(numStr.Substring(strcount,1));
			drawTexLY(texID,x + (i-1)*sp,y,sca,0f);
			strcount+=1;
		}
	}
	
	/// <summary>
	/// Right-aligned counterpart of drawNumL: it walks the digits from last to first, centring the
	/// last digit at x and each earlier one sca*sp further left. Example with a step of 1 and num
	/// 123: 3 at x, 2 at x-1, 1 at x-2.
	/// </summary>
	public void drawNumR (int startTexID, int num, float x,float y, float sca, float sp) {
		sp = sca * sp;
		string numStr = num.ToString();
		int numLen = numStr.Length;
		
		int strcount=0; 
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + int.Parse(numStr.Substring(numLen-strcount - 1,1));
			drawTexLY(texID,x - (i-1)*sp,y,sca,0f);
			strcount+=1;
		}
	}
	
	public void drawTextL (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color)) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,x + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextL with x shifted by slide first.
	/// </summary>
	public void drawTextL_sl (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float slide = 0f) {
		x += slide;
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,x + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextL drawing each glyph through drawTexLX_naname, so every glyph gets the same slant.
	/// </summary>
	public void drawTextL_naname (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX_naname(texID,x + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	public void drawTextR (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color)) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(numLen - strcount-1,1)];
			drawTexLX(texID,x - curPosi + (1.0f-kerning[str.Substring(numLen - strcount-1,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(numLen - strcount-1,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextR with x shifted by slide first.
	/// </summary>
	public void drawTextR_sl (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float slide = 0f) {
		x+=slide;
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(numLen - strcount-1,1)];
			drawTexLX(texID,x - curPosi + (1.0f-kerning[str.Substring(numLen - strcount-1,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(numLen - strcount-1,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextR with every glyph slanted by naname.
	/// </summary>
	public void drawTextR_naname (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(numLen - strcount-1,1)];
			drawTexLX_naname(texID,x - curPosi + (1.0f-kerning[str.Substring(numLen - strcount-1,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning[str.Substring(numLen - strcount-1,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// Centres text on x = 0. The first loop adds up the advance of every character except the
	/// last, which is the distance from the first glyph centre to the last, and startPosi puts half
	/// of that span to the left. Example with sca*sp = 1 and the text "AB": the span is 1, so A
	/// sits at -0.5 and B at 0.5. An empty string draws nothing, and an unknown character anywhere
	/// but the last position throws before any glyph is drawn.
	/// </summary>
	public void drawTextC (int startTexID, string str,float y, float sca, float sp, Color col = default(Color)) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextC with every glyph moved right by slide.
	/// </summary>
	public void drawTextC_sl (int startTexID, string str,float y, float sca, float sp, Color col = default(Color),float slide = 0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,slide + startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}	
	
	/// <summary>
	/// Draws exactly like drawTextC and returns the measured first-to-last centre span. The span
	/// leaves out the half-glyph at each end, so a one-character string returns 0.
	/// </summary>
	public float drawTextC_width (int startTexID, string str,float y, float sca, float sp, Color col = default(Color)) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}	
		return len;	
	}
	
	/// <summary>
	/// Measures the same span as drawTextC_width without drawing and without consulting eigo, so it
	/// only needs every character but the last to have a kerning entry.
	/// </summary>
	public float textWidth(string str, float sca, float sp) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		for(int i=1;i<numLen;i+=1) {
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		return len;
	}
	
	/// <summary>
	/// drawTextC_width with glyphs shifted by slide; slide does not change the returned span.
	/// </summary>
	public float drawTextC_width_sl (int startTexID, string str,float y, float sca, float sp, Color col = default(Color), float slide = 0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,slide + startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}	
		return len;	
	}
	
	/// <summary>
	/// drawTextC with the centre moved to x = xShift.
	/// </summary>
	public void drawTextCX (int startTexID, string str,float xShift,float y, float sca, float sp, Color col = default(Color)) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f + xShift,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}

		 
	/// <summary>
	/// Centres the text at xShift with each glyph slanted by naname; rot and asp are passed on to
	/// drawTexLX_naname.
	/// </summary>
	public void drawTextCX_naname (int startTexID, string str,float xShift,float y, float sca, float sp, Color col = default(Color), float naname = 0f, float asp = 1f, float rot=0.0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f + xShift,y,sca,rot,asp,col,naname);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// Two-colour centred, slanted text: from 1-based character position col2bd on, glyphs use
	/// col2, and before it they use col. Example with col2bd 3 and "ABCDE": A and B use col, while
	/// C, D and E use col2. The default of 999 leaves any string shorter than 999 characters
	/// entirely in col.
	/// </summary>
	public void drawTextCX_naname_cl (int startTexID, string str,float xShift,float y, float sca, float sp, Color col = default(Color), float naname = 0f, float asp = 1f, float rot=0.0f, int col2bd=999, Color col2 = default(Color)) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			if(i>=col2bd) {
				drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f + xShift,y,sca,rot,asp,col2,naname);				
			} else {
				drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f + xShift,y,sca,rot,asp,col,naname);
			}
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}	 
	 
	/// <summary>
	/// drawTextC with each glyph slanted by naname.
	/// </summary>
	public void drawTextC_naname (int startTexID, string str,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			len += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[str.Substring(strcount,1)];
			drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning[str.Substring(strcount,1)];
			strcount+=1;
		}
	}	
	
	/// <summary>
	/// Centred, slanted text from the second strip. Only digits, ':' and '.' are accepted, and each
	/// is looked up in eigo2 and kerning2.
	/// </summary>
	public void drawTextC_bigmen (int startTexID, string str,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(strcount,1)];
			len += sp*kerning2[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(strcount,1)];
			drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning2[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning2[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// drawTextC_bigmen with the centre moved to xShift.
	/// </summary>
	public void drawTextC_bigmenX (int startTexID, string str,float y, float sca, float sp, Color col = default(Color), float naname = 0f, float xShift = 0f) {
		sp = sca * sp;
		float len = 0.0f;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(strcount,1)];
			len += sp*kerning2[str.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(strcount,1)];
			drawTexLX_naname(texID,startPosi + curPosi - (1.0f-kerning2[str.Substring(strcount,1)])*sp*0.5f + xShift,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning2[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	
	
	/// <summary>
	/// Right-aligned layout as in drawTextR, using the second strip and slanted glyphs.
	/// </summary>
	public void drawTextR_bigmen (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(numLen - strcount-1,1)];
			drawTexLX_naname(texID,x - curPosi + (1.0f-kerning2[str.Substring(numLen - strcount-1,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning2[str.Substring(numLen - strcount-1,1)];
			strcount+=1;
		}
	}
	
	/// <summary>
	/// Left-aligned layout as in drawTextL, using the second strip and slanted glyphs.
	/// </summary>
	public void drawTextL_bigmen (int startTexID, string str, float x,float y, float sca, float sp, Color col = default(Color), float naname = 0f) {
		sp = sca * sp;
		int numLen = str.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo2[str.Substring(strcount,1)];
			drawTexLX_naname(texID,x + curPosi - (1.0f-kerning2[str.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col,naname);
			curPosi += sp*kerning2[str.Substring(strcount,1)];
			strcount+=1;
		}
	}
	 
	/// <summary>
	/// Draws a score centred horizontally at height stg_y, with two extra glyphs: entry 300 before
	/// the last two digits and entry 301 after the last digit. Digit glyphs use atlas entries 0-9
	/// directly.
	/// </summary>
	public void drawscore(int scoreint, float sc_nw, float sc_sp, float stg_y) {
		// h is ten times the screen aspect ratio. Since drawTexLY receives nw*0.1, a full digit
		// ends up aspect*sc_nw wide, the same unit the position steps use.
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		string scoreString=scoreint.ToString();
		// Pads the score to at least three digits: 0 or any negative value shows "000", 7 becomes
		// "007" and 42 becomes "042".
		if(scoreint<1) {
			scoreString="000";	
		} else if(scoreint<10) {
			scoreString="00"+scoreString;	
		} else if(scoreint<100) {
			scoreString="0"+scoreString;	
		}
		int numLen= scoreString.Length;
		float scr_len = numLen;
		// The starting x is minus half an estimate of the total width, so the row is centred on 0.
		// The estimate depends only on the digit count, not on which digits are shown.
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(1.1481482f/2f)+sc_nw*0.37037036f))*-0.5f)*asp;
		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			// Example for 1234 (numLen 4): six glyphs are drawn, namely 1, 2, entry 300, 3, 4,
			// entry 301.
			if(i==numLen-1) {
				nw = h*sc_nw*0.37037036f;
				num= 300;
			} else if(i==numLen+2) {
				nw = h*sc_nw*0.9315069f;
				num= 301;
			} else {
				nw = h*sc_nw*1.0f;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			drawTexLY(num,scr_cx,stg_y,nw*0.1f);
			// Steps next to the narrow entry 300 combine half a normal width with half of its
			// reduced width. The step after the last digit uses 1.1481482 in the same way.
			if(i==numLen-2||i==numLen-1) {
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*0.37037036f) * asp;	
			} else if(i==numLen+1) {
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*1.1481482f) * asp;	
			} else {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}	
	
	/// <summary>
	/// Shows a TimeSpan as nine glyphs centred on 0, all spaced by the same full step of (sc_sp +
	/// sc_nw)*aspect: two minute digits, entry 10, two second digits, entry 11 and three
	/// millisecond digits. Only the Minutes component is read, so hours do not appear. A negative
	/// span yields a '-' that int.Parse rejects with FormatException.
	/// </summary>
	public void drawTime(int scoreint, float sc_nw, float sc_sp, float stg_y, System.TimeSpan ts) {
		// Builds a seven-digit string of mm, ss and mmm; 1 min 5.25 s gives "0105250".
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + ts.Milliseconds.ToString("D3");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 7;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(0.37037036f/2f)+sc_nw*0.37037036f))*-0.5f)*asp;

		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen-1) {
				nw = h*sc_nw*1.0f;
				num= 11;
			} else if(i==numLen-4){
				nw = h*sc_nw*1.0f;
				num= 10;
			} else {
				nw = h*sc_nw*1.0f;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			drawTexLY(num,scr_cx,stg_y,nw*0.1f);
			scr_cx += (sc_sp*1f+sc_nw) * asp;	
		}
	}
	
	/// <summary>
	/// Draws eight evenly spaced glyphs centred on 0, with entry 10 at position 3, entry 11 at
	/// position 6 and digits elsewhere.
	/// </summary>
	public void drawTime2(int scoreint, float sc_nw, float sc_sp, float stg_y, System.TimeSpan ts) {
		// Minutes, seconds and hundredths make six digits. For 450 ms the hundredths are "45".
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + (ts.Milliseconds/10).ToString("D2");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 6;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(1.0f/2f)+sc_nw*1.0f))*-0.5f)*asp;

		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen) {
				nw = h*sc_nw*1.0f;
				num= 11;
			} else if(i==numLen-3){
				nw = h*sc_nw*1.0f;
				num= 10;
			} else {
				nw = h*sc_nw*1.0f;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			drawTexLY(num,scr_cx,stg_y,nw*0.1f);
			scr_cx += (sc_sp*1f+sc_nw) * asp;	
		}
	}
	
		/// <summary>
		/// Uses drawTime2's layout, but draws each separator moved left by a quarter of (1 - 4/54)
		/// of a glyph width and shortens the step after each separator to half a width plus half of
		/// 4/54 of one. With aspect*sc_nw equal to 1, the shift is about -0.23 and that step about
		/// 0.54 plus sc_sp*aspect.
		/// </summary>
		public void drawTime3(int scoreint, float sc_nw, float sc_sp, float stg_y, System.TimeSpan ts) {
		// dots/54 is the separator's share of a full glyph width, used both in the centring
		// estimate and in the step after each separator.
		float dots = 4f;
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + (ts.Milliseconds/10).ToString("D2");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 6;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(dots/54.0f/2.0f)+sc_nw*(dots/54.0f)))*-0.5f)*asp;

		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen) {
				nw = h*sc_nw;
				num= 11;
			} else if(i==numLen-3){
				nw = h*sc_nw;
				num= 10;
			} else {
				nw = h*sc_nw;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			float tPos = 0f;
			if(i==numLen||i==numLen-3){
				tPos = nw*0.1f*(1f-dots/54f)*-0.25f;
			}
			drawTexLY(num,scr_cx +tPos,stg_y,nw*0.1f);
			if(i==numLen||i==numLen-3){
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*(dots/54.0f)) * asp;	
			} else {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}
	
			/// <summary>
			/// Uses drawTime3's spacing with a tint colour, and takes glyphs 15 entries higher:
			/// digits from entries 15-24 and separators from 25 and 26.
			/// </summary>
			public void drawTime4(float sc_nw, float sc_sp, float stg_y, System.TimeSpan ts, Color col = default(Color)) {
		float dots = 4f;
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + (ts.Milliseconds/10).ToString("D2");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 6;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(dots/54.0f/2.0f)+sc_nw*(dots/54.0f)))*-0.5f)*asp;
		// Moves the whole row left by half of sc_nw, without the aspect factor that the other
		// steps carry.
		scr_cx -= sc_nw*0.5f;
		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen) {
				nw = h*sc_nw;
				num= 11;
			} else if(i==numLen-3){
				nw = h*sc_nw;
				num= 10;
			} else {
				nw = h*sc_nw;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			float tPos = 0f;
			if(i==numLen||i==numLen-3){
				tPos = nw*0.1f*(1f-dots/54f)*-0.25f;
			}
			drawTexLY(num+15,scr_cx +tPos,stg_y,nw*0.1f,0f,1f,col);
			if(i==numLen||i==numLen-3){
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*(dots/54.0f)) * asp;	
			} else {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}
	
/// <summary>
/// Lays the text out with drawTextC's centring at height y, so the width follows the kerning table
/// rather than the fixed digit spacing of drawTime4.
/// </summary>
public void drawTime4nnn1(float sca, float sp, float y, System.TimeSpan ts, Color col = default(Color)) {
		int startTexID = 0; 
		// This produces "mm:ss.ff" text, ff the hundredths, drawn with the main glyph strip at
		// offset 0, so atlas IDs 0 and up must hold that strip.
		string scoreString= ts.Minutes.ToString("D2") +":"+ ts.Seconds.ToString("D2") +"."+ (ts.Milliseconds/10).ToString("D2");
		// Minutes and Seconds are at most 59 for a non-negative span, so the string is already
		// eight characters long and the cut keeps all of it.
		scoreString=scoreString.Substring(0,8);
		sp = sca * sp;
		float len = 0.0f;
		int numLen = scoreString.Length;
		int strcount=0; 
		float curPosi = 0.0f;
		for(int i=1;i<numLen;i+=1) {
			int texID = startTexID + eigo[scoreString.Substring(strcount,1)];
			len += sp*kerning[scoreString.Substring(strcount,1)];
			strcount+=1;
		}
		float startPosi = len*-0.5f;
		strcount=0;
		curPosi = 0.0f;
		for(int i=1;i<=numLen;i+=1) {
			int texID = startTexID + eigo[scoreString.Substring(strcount,1)];
			drawTexLX(texID,startPosi + curPosi - (1.0f-kerning[scoreString.Substring(strcount,1)])*sp*0.5f,y,sca,0f,1.0f,col);
			curPosi += sp*kerning[scoreString.Substring(strcount,1)];
			strcount+=1;
		}	
	}	
			/// <summary>
			/// Uses drawTime3's spacing from a given start, stg_x minus half of sc_nw, instead of a
			/// centred start, and draws in colour col using entries 0-11 without the offset of 15.
			/// </summary>
			public void drawTime4_xp(float sc_nw, float sc_sp, float stg_x, float stg_y, System.TimeSpan ts, Color col = default(Color)) {
		float dots = 4f;
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + (ts.Milliseconds/10).ToString("D2");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 6;
		float scr_cx = stg_x;
		scr_cx -= sc_nw*0.5f;
		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen) {
				nw = h*sc_nw;
				num= 11;
			} else if(i==numLen-3){
				nw = h*sc_nw;
				num= 10;
			} else {
				nw = h*sc_nw;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			float tPos = 0f;
			if(i==numLen||i==numLen-3){
				tPos = nw*0.1f*(1f-dots/54f)*-0.25f;
			}
			drawTexLY(num,scr_cx +tPos,stg_y,nw*0.1f,0f,1f,col);
			if(i==numLen||i==numLen-3){
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*(dots/54.0f)) * asp;	
			} else {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}
	
			/// <summary>
			/// Uses drawTime4's centred layout for a ready-made string, but with entries 0-11 and
			/// no offset of 15. Only the first six characters are read, and all must be digits: a
			/// shorter string throws ArgumentOutOfRangeException from Substring, and a non-digit
			/// throws FormatException.
			/// </summary>
			public void drawTime4str(float sc_nw, float sc_sp, float stg_y, string ts, Color col = default(Color)) {
		float dots = 4f;
		string scoreString= ts;
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 6;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(dots/54.0f/2.0f)+sc_nw*(dots/54.0f)))*-0.5f)*asp;
		scr_cx -= sc_nw*0.5f;
		int strcount=0;
		for(int i=1;i<=numLen+2;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen) {
				nw = h*sc_nw;
				num= 11;
			} else if(i==numLen-3){
				nw = h*sc_nw;
				num= 10;
			} else {
				nw = h*sc_nw;
				num= int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			float tPos = 0f;
			if(i==numLen||i==numLen-3){
				tPos = nw*0.1f*(1f-dots/54f)*-0.25f;
			}
			drawTexLY(num,scr_cx +tPos,stg_y,nw*0.1f,0f,1f,col);
			if(i==numLen||i==numLen-3){
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*(dots/54.0f)) * asp;	
			} else {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}
		
	/// <summary>
	/// Eight glyphs read six digits, so the last character of the seven-digit string, the final
	/// millisecond digit, is never shown.
	/// </summary>
	public void drawTime6(int scoreint, float sc_nw, float sc_sp, float stg_y, System.TimeSpan ts) {
		// Digits come from entries 10 to 19 and the narrow separator from entry 20. The separators
		// sit at positions 3 and 6 of the 8 glyphs drawn: minutes, seconds and hundredths.
		string scoreString= ts.Minutes.ToString("D2") + ts.Seconds.ToString("D2") + ts.Milliseconds.ToString("D3");
		float h=(float)Screen.width/Screen.height*10;
		float asp=(float)Screen.width/Screen.height;
		int numLen= 7;
		float scr_len = numLen;
		float scr_cx = (((scr_len-0.5f)*sc_nw+sc_sp*(scr_len+1)+(sc_nw*(0.37037036f/2f)+sc_nw*0.37037036f))*-0.5f)*asp;

		int strcount=0;
		for(int i=1;i<=numLen+1;i+=1) {
			float nw=0.0f;
			int num;
			if(i==numLen-1) {
				nw = h*sc_nw*0.37037036f;
				num= 20;
			} else if(i==numLen-4){
				nw = h*sc_nw*0.37037036f;
				num= 20;
			} else {
				nw = h*sc_nw;
				num= 10+int.Parse(scoreString.Substring(strcount,1));
				strcount+=1;
			}
			drawTexLY(num,scr_cx,stg_y,nw*0.1f);
			if(i==numLen-2 || i==numLen-1) {
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*0.37037036f) * asp;	
			} else if(i==numLen+1) {
				scr_cx += (sc_sp*1f+sc_nw*0.5f+sc_nw*0.5f*1.1481482f) * asp;	
			} else  {
				scr_cx += (sc_sp*1f+sc_nw*1.0f) * asp;	
			}
		}
	}	

	/// <summary>
	/// Builds a strip of half-thickness 0.01 around the segment from (xa, ya) to (xb, yb), textured
	/// from atlas entry 356. The direction is folded into 0-90 degrees, and its fraction of 90
	/// blends the offset between vertical, for a horizontal line, and horizontal, for a vertical
	/// line.
	/// </summary>
	public void drawLine(float xa, float ya, float xb, float yb, Color col = default(Color)) {
		float hei = 0.010f;
		float aim = GetAim(new Vector2(xa,ya), new Vector2(xb,yb));
		// GetAim returns -180 to 180. Adding 180 to a negative angle maps the opposite direction
		// of the same line onto one angle, and the next step mirrors 90-180 into 0-90.
		if(aim<0) {
			aim+=180f;	
		}
		if(aim>90 && aim <=180) {
			aim = (aim-180) * -1;	
		}
		// Example: a horizontal line gives aim 0, so aim2 is 0 and aim3 is 1, offsetting both ends
		// by ±0.01 in y. At 45 degrees each axis gets ±0.005.
		float aim2 = aim / 90.0f;
		float aim3 = 1.0f - aim2;

		float trans_x=0.0f;
		float trans_y=0.0f;
		float x1 = trans_x + xa + hei*aim2;
		float x2 = trans_x + xa - hei*aim2;
		float x3 = trans_x + xb - hei*aim2;
		float x4 = trans_x + xb + hei*aim2;
		float y1 = trans_y + ya - hei*aim3;
		float y2 = trans_y + ya + hei*aim3;
		float y3 = trans_y + yb + hei*aim3;
		float y4 = trans_y + yb - hei*aim3;
		
		// Corners go to slots 0, 2, 1, 3, so that triangles (0,1,2) and (3,1,0) both span the
		// strip, with slots 0 and 2 at the start and 1 and 3 at the end.
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+2] 	= new Vector3(x2, y2);
		vertices[plane_id*4+1] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		
		uv[plane_id*4+2] 		= new Vector2(uvParams[356,0],uvParams[356,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[356,2],uvParams[356,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[356,4],uvParams[356,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[356,6],uvParams[356,7]);
      	plane_id+=1;
	}
	
		/// <summary>
		/// drawLine with both endpoints moved right by slide.
		/// </summary>
		public void drawLine_sl(float xa, float ya, float xb, float yb, Color col = default(Color), float slide=0f) {
		xa += slide;
		xb += slide;
		
		float hei = 0.010f;
		float aim = GetAim(new Vector2(xa,ya), new Vector2(xb,yb));
		if(aim<0) {
			aim+=180f;	
		}
		if(aim>90 && aim <=180) {
			aim = (aim-180) * -1;	
		}
		float aim2 = aim / 90.0f;
		float aim3 = 1.0f - aim2;

		float trans_x=0.0f;
		float trans_y=0.0f;
		float x1 = trans_x + xa + hei*aim2;
		float x2 = trans_x + xa - hei*aim2;
		float x3 = trans_x + xb - hei*aim2;
		float x4 = trans_x + xb + hei*aim2;
		float y1 = trans_y + ya - hei*aim3;
		float y2 = trans_y + ya + hei*aim3;
		float y3 = trans_y + yb + hei*aim3;
		float y4 = trans_y + yb - hei*aim3;
		
		vertices[plane_id*4]	 	= new Vector3(x1, y1);
		vertices[plane_id*4+2] 	= new Vector3(x2, y2);
		vertices[plane_id*4+1] 	= new Vector3(x3, y3);
		vertices[plane_id*4+3] 	= new Vector3(x4, y4);
		if (col == default(Color)) {
			col = new Color(1, 1, 1, 1);
		}
		colors[plane_id*4] = colors[plane_id*4+1] = colors[plane_id*4+2] = colors[plane_id*4+3] = col;
		
		uv[plane_id*4+2] 		= new Vector2(uvParams[356,0],uvParams[356,1]);
		uv[plane_id*4] 		= new Vector2(uvParams[356,2],uvParams[356,3]);
		uv[plane_id*4+3] 	= new Vector2(uvParams[356,4],uvParams[356,5]);
		uv[plane_id*4+1] = new Vector2(uvParams[356,6],uvParams[356,7]);
      	plane_id+=1;
	}
	
	/// <summary>
	/// Returns the direction from p1 to p2 in degrees, counter-clockwise from the positive x axis,
	/// using Mathf.Atan2. The result lies between -180 and 180, and equal points give 0.
	/// </summary>
	public float GetAim(Vector2 p1, Vector2 p2) {
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2( dy , dx ) ;
		return rad * Mathf.Rad2Deg;
	}	

	/// <summary>
	/// Allocates the four shared arrays for num planes and builds the fixed index buffer. Every
	/// plane starts collapsed at the origin, with UVs at 0 and colours white, so nothing is visible
	/// until draw calls and Update fill the arrays in.
	/// </summary>
	Mesh CreatePlanes(int num)
	{
		mesh = new Mesh();
		
		vertices  = new Vector3[4*num];
		triangles = new int[6*num];
		uv        = new Vector2[4*num];
		colors 		= new Color[4*num];
		
		for(int i=0; i<num; i+=1) {
			vertices[i*4] = vertices[i*4+1] = vertices[i*4+2] = vertices[i*4+3] = Vector3.zero;
		}
		
		for(int i=0; i<num; i+=1) {
			// Plane i is two triangles, (4i, 4i+1, 4i+2) and (4i+3, 4i+1, 4i), which share the
			// diagonal between corners 0 and 1; the draw methods place opposite corners there. For
			// plane 2 the indices are 8, 9, 10, 11, 9, 8.
			triangles[i*6]			= i*4;
			triangles[i*6+1] 		= i*4+1;
			triangles[i*6+2] 		= i*4+2;
			triangles[i*6+3] 		= i*4+3;
			triangles[i*6+4] 		= i*4+1;
			triangles[i*6+5] 		= i*4;			
		}
		
		for(int i=0; i<4*num; i+=1) {
			uv[i] = Vector2.zero;
		}
		
		for(int i=0; i<4*num; i+=1) {
			colors[i] = new Color(1f,1f,1f,1f);
		}

		mesh.vertices  = vertices;
		mesh.triangles = triangles;
		mesh.uv        = uv;
		mesh.colors 	 = colors;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		return mesh;
	}
	
	/// <summary>
	/// Registers atlas entry texID from a pixel rectangle: uv1 and uv2 are its left and top edges
	/// measured from the texture's top-left, and uv3 and uv4 are its width and height. Dividing by
	/// texSize gives 0-1 coordinates, and subtracting from 1 flips the vertical axis, since v
	/// counts from the bottom. Example with texSize 1024 and (0, 0, 256, 128): top-left (0, 1),
	/// top-right (0.25, 1), bottom-right (0.25, 0.875), bottom-left (0, 0.875), ratio 2.
	/// </summary>
	public void setTexParams(int texID, float uv1, float uv2, float uv3, float uv4) {
		uvParams[texID,0] = (uv1)/texSize;
		uvParams[texID,1] = (1.0f-(uv2)/texSize);
		uvParams[texID,2] = (uv1+uv3)/texSize;
		uvParams[texID,3] = (1.0f-(uv2)/texSize);
		uvParams[texID,4] = (uv1+uv3)/texSize;
		uvParams[texID,5] = (1.0f-(uv2+uv4)/texSize);
		uvParams[texID,6] = (uv1)/texSize;
		uvParams[texID,7] = (1.0f-(uv2+uv4)/texSize);
		uvParams[texID,8] = (uv3/uv4);	// W/H
		uvParams[texID,9] = (uv3);
	}
	
		/// <summary>
		/// Works like setTexParams, but measures pixels against twice texSize and adds a
		/// half-texture offset chosen by texABCD. A value of 0 adds nothing, 1 adds 0.5 to v, 2
		/// adds 0.5 to u, and any other value adds 0.5 to both. Example with texSize 1024, texABCD
		/// 2 and uv1 512: the left u is 0.5 + 512/2048 = 0.75.
		/// </summary>
		public void setTexParams2X(int texID, float uv1, float uv2, float uv3, float uv4, int texABCD) {
		float texStX, texStY;
		if(texABCD==0) {
			texStX = texStY = 0;
		} else if (texABCD==2) {
			texStX = 0.5f;
			texStY = 0;
		} else if (texABCD==1) {
			texStX = 0.0f;
			texStY = 0.5f;
		} else {
			texStX = 0.5f;
			texStY = 0.5f;
		}
		uvParams[texID,0] = texStX + (uv1)/(texSize*2f);
		uvParams[texID,1] = texStY + (1.0f-(uv2)/(texSize*2f));
		uvParams[texID,2] = texStX + (uv1+uv3)/(texSize*2f);
		uvParams[texID,3] = texStY + (1.0f-(uv2)/(texSize*2f));
		uvParams[texID,4] = texStX + (uv1+uv3)/(texSize*2f);
		uvParams[texID,5] = texStY + (1.0f-(uv2+uv4)/(texSize*2f));
		uvParams[texID,6] = texStX + (uv1)/(texSize*2f);
		uvParams[texID,7] = texStY + (1.0f-(uv2+uv4)/(texSize*2f));
		uvParams[texID,8] = (uv3/uv4);	// W/H
		uvParams[texID,9] = (uv3);
	}	

	/// <summary>
	/// Tests the current mouse position against the quad stored under button number pln_id. Pixel
	/// coordinates are mapped into the drawing space, with x from -5*aspect to 5*aspect and y from
	/// -5 to 5. On a 1920x1080 screen the centre pixel maps to (0, 0) and the top-right corner to
	/// about (8.89, 5).
	/// </summary>
	public bool touch_chkN(int pln_id, float atari_hosei = 0, float atari_hosei2=0) {
		float	tapX,tapY;
	    tapX = Input.mousePosition.x / Screen.width;					
	    tapY = (float)Input.mousePosition.y / Screen.height;    
		tapX = 10.0f * ((float)Screen.width/Screen.height)*tapX - 10.0f*((float)Screen.width/Screen.height)*0.5f;
		tapY = 10.0f *tapY - 5.0f ;		
				// hw1 and hw2 are the full width and height between corners 0 and 1. The box runs
				// from corner 1 to corner 0, and these are the lower-left and upper-right corners
				// only for a drawTex_NX quad drawn without flips or rotation.
				float hw1 = Mathf.Abs(vertices[btnID[pln_id]*4].x - vertices[btnID[pln_id]*4+1].x);
				float hw2 = Mathf.Abs(vertices[btnID[pln_id]*4].y - vertices[btnID[pln_id]*4+1].y);
				// Each side moves out by (atari_hosei - 1) times the quad's size, plus
				// atari_hosei2. An atari_hosei of 1 tests the quad itself, 1.5 widens every side
				// by half the width or height, and atari_hosei2 adds a fixed margin. After Clear,
				// every button entry points at slot 0.
				if(tapX>=vertices[btnID[pln_id]*4+1].x-(atari_hosei-1) * hw1-atari_hosei2 
				&& tapX<=vertices[btnID[pln_id]*4].x+(atari_hosei-1) * hw1+atari_hosei2 
				&& tapY>=vertices[btnID[pln_id]*4+1].y-(atari_hosei-1) * hw2-atari_hosei2 
				&& tapY<=vertices[btnID[pln_id]*4].y+(atari_hosei-1) * hw2+atari_hosei2) {
					return true;						
				} else {
					return false;
				}
	 
	}
	
	/// <summary>
	/// Runs the same test as touch_chkN for an explicit screen position in pixels, such as a touch
	/// point; here atari_hosei has no default.
	/// </summary>
	public bool touch_chk(int pln_id,Vector2 tpos, float atari_hosei, float atari_hosei2 = 0) {
		float	tapX,tapY;
	    tapX = tpos.x / Screen.width;					
	    tapY = tpos.y / Screen.height;    
		tapX = 10.0f * ((float)Screen.width/Screen.height)*tapX - 10.0f*((float)Screen.width/Screen.height)*0.5f;
		tapY = 10.0f *tapY - 5.0f ;		
				float hw1 = Mathf.Abs(vertices[btnID[pln_id]*4].x - vertices[btnID[pln_id]*4+1].x);
				float hw2 = Mathf.Abs(vertices[btnID[pln_id]*4].y - vertices[btnID[pln_id]*4+1].y);
				if(tapX>=vertices[btnID[pln_id]*4+1].x-(atari_hosei-1) * hw1-atari_hosei2 
				&& tapX<=vertices[btnID[pln_id]*4].x+(atari_hosei-1) * hw1+atari_hosei2 
				&& tapY>=vertices[btnID[pln_id]*4+1].y-(atari_hosei-1) * hw2-atari_hosei2 
				&& tapY<=vertices[btnID[pln_id]*4].y+(atari_hosei-1) * hw2+atari_hosei2) {
					return true;						
				} else {
					return false;
				}
	 
	}
} 
