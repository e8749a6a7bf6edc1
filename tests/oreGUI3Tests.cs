/*
 * Drives oreGUI3 through the UnityEngine classes above, playing the engine's part by hand. Each
 * test gets a fresh GameObject with the component set up for 100 quads and 1000 texture entries,
 * draws, then sends Update and reads the uploaded mesh. Every quad takes four consecutive
 * vertices, UVs and colours, so slot s starts at index s*4. The asserts check corner positions,
 * colours and the texture row read back from a UV, all in the quads' own units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One class: the stand-in's Screen and Input are shared, so these tests run one after another.
public class oreGUI3Tests {
	GameObject go;
	oreGUI3 gui;

	// Does Unity's part up to the first draw: AddComponent, Start, init, then Clear.
	public oreGUI3Tests() {
		Screen.width = 1920;
		Screen.height = 1080;
		go = new GameObject();
		gui = go.AddComponent<oreGUI3>();
		go.SendMessage("Start");
		gui.init(100, 1000);
		gui.Clear();
	}

	static readonly Color white = new Color(1f, 1f, 1f, 1f);
	static readonly Color red = new Color(1f, 0f, 0f, 1f);
	static readonly Color blue = new Color(0f, 0f, 1f, 1f);

	/// <summary>
	/// Drawn quads reach the mesh only through this Update. Reading the mesh without it shows the
	/// previous upload, which SetUpAndUpload and ClearResetsTheFrame rely on.
	/// </summary>
	Mesh Upload() {
		go.SendMessage("Update");
		return go.GetComponent<MeshFilter>().mesh;
	}

	/// <summary>
	/// The 1e-4 band absorbs float rounding in values such as 0.42 or 1.81.
	/// </summary>
	static void Near(float expected, float actual) {
		Assert.InRange(actual, expected - 1e-4f, expected + 1e-4f);
	}

	/// <summary>
	/// For example, slot 20, corner 1 reads vertex 81.
	/// </summary>
	static void At(Vector3[] v, int slot, int corner, float x, float y) {
		Near(x, v[slot*4+corner].x);
		Near(y, v[slot*4+corner].y);
	}

	// Registers rows from..to as one-texel cells whose u is row/1024, so a quad's row reads back.
	void Reg(int from, int to) {
		for(int r=from; r<=to; r+=1) {
			gui.setTexParams(r, r, 0, 1, 1);
		}
	}

	/// <summary>
	/// A round trip with Reg: row 250 gives u = 250/1024 ≈ 0.2441, and 0.2441 × 1024 rounds back to
	/// 250.
	/// </summary>
	static int Row(Vector2[] uv, int slot) {
		return (int)Math.Round(uv[slot*4+2].x * 1024f);
	}

	// The rows of the n quads that one draw call puts from slot 20 on.
	int[] Rows(Action draw, int n) {
		gui.Clear();
		draw();
		Vector2[] uv = Upload().uv;
		int[] rows = new int[n];
		for(int i=0; i<n; i+=1) {
			rows[i] = Row(uv, 20+i);
		}
		return rows;
	}

	// Checks the rows and the centre x of consecutive glyph quads from a slot on.
	static void Glyphs(Mesh mesh, int from, int[] rows, float[] xs) {
		Vector2[] uv = mesh.uv;
		Vector3[] v = mesh.vertices;
		for(int i=0; i<rows.Length; i+=1) {
			Assert.Equal(rows[i], Row(uv, from+i));
			Near(xs[i], (v[(from+i)*4].x + v[(from+i)*4+1].x) * 0.5f);
		}
	}

	// The screen position in pixels of a point in the quads' space, on 1920 by 1080.
	static Vector2 Px(float x, float y) {
		float asp = 1920f/1080f;
		return new Vector2((x/(10f*asp) + 0.5f) * 1920f, (y+5f)/10f * 1080f);
	}

	[Fact]
	public void SetUpAndUpload() {
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		int[] tri = mesh.triangles;
		// 600 indices means 6 per quad for the 100 quads from init. The slice 42..48 belongs to
		// quad 7, whose vertices are 28 to 31.
		Assert.Equal(600, tri.Length);
		Assert.Equal(new[] { 28, 29, 30, 31, 29, 28 }, tri[42..48]);

		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTex(5, 1f, 2f);
		mesh = Upload();
		Near(2f, mesh.vertices[80].x);
		Near(2.5f, mesh.vertices[80].y);

		// With activing off, the next upload still shows x = 2 at vertex 80, not the -3 just
		// drawn.
		gui.activing = false;
		gui.Clear();
		gui.drawTex(5, -3f, 0f);
		mesh = Upload();
		Near(2f, mesh.vertices[80].x);
	}

	[Fact]
	public void AtlasRows() {
		gui.setTexParams(7, 0, 0, 512, 256);
		gui.drawTex(7, 0f, 0f);
		for(int k=0; k<4; k+=1) {
			gui.setTexParams2X(8+k, 0, 0, 512, 256, k);
			gui.drawTex(8+k, 0f, 0f);
		}
		Mesh m = Upload();
		Vector2[] uv = m.uv;
		// A 512 by 256 cell on the 1024-wide map spans 0.5 in u and 0.25 in v, so corner 0 has u =
		// 0.5 and corner 1 has v = 1 - 0.25 = 0.75.
		Near(0f, uv[82].x); Near(1f, uv[82].y);
		Near(0.5f, uv[80].x); Near(0.75f, uv[81].y);
		At(m.vertices, 20, 0, 1f, 0.5f);
		// setTexParams2X's last argument picks one of these four offsets. Its quads span half as
		// much as the plain cell: 0.25 across and 0.125 down.
		float[] offX = { 0f, 0f, 0.5f, 0.5f };
		float[] offY = { 0f, 0.5f, 0f, 0.5f };
		for(int k=0; k<4; k+=1) {
			int s = 21+k;
			Near(offX[k], uv[s*4+2].x); Near(offY[k] + 1f, uv[s*4+2].y);
			Near(offX[k] + 0.25f, uv[s*4].x); Near(offY[k] + 0.875f, uv[s*4+1].y);
		}
	}

	[Fact]
	public void ClearResetsTheFrame() {
		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTex_NX(5, 3f, 2f, 1f, 0f, 1f, default(Color), false, false, 4);
		gui.drawTex(5, 0f, 0f);
		gui.drawObi_oku2(5, 1f, 1f, 1f, 1f);
		gui.Clear();
		gui.drawTex(5, 3f, 2f);
		gui.drawObi_oku2(5, 6f, 0f, 1f, 1f);
		Vector3[] v = Upload().vertices;
		// Only the draws after Clear remain. Slot 21 is all zeros, and the band sits in slot 0
		// again.
		At(v, 20, 0, 4f, 2.5f);
		for(int c=0; c<4; c+=1) {
			At(v, 21, c, 0f, 0f);
		}
		At(v, 0, 1, 6f, 0f);
		// Button 4 is forgotten, so it no longer finds the quad now drawn where it was.
		Assert.False(gui.touch_chk(4, Px(3f, 2f), 1f));
	}

	[Fact]
	public void Sprites() {
		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTex(5, 1f, 2f, 2f, 90f, 1f, red);
		gui.drawTex_NX(5, 0f, 0f, 1f, 0f, 1f, default(Color), true);
		gui.drawTex_sl(5, 0f, 0f, 1f, 0f, 1f, default(Color), 2f, new Vector2(1f, 0f));
		gui.drawTexLR(5, 0f, 0f);
		gui.drawTexLR_sl(5, 0f, 0f, 1f, 0f, 1f, default(Color), 1f);
		gui.drawTexNama(5, 1f, 2f, 3f, 4f);
		Mesh m = Upload();
		Vector3[] v = m.vertices;
		// drawTex at (1, 2) has half extents 1 and 0.5. At scale 2 these become 2 and 1, and
		// turning 90 degrees puts corner 0 at (1 - 1, 2 + 2) = (0, 4).
		At(v, 20, 0, 0f, 4f);
		At(v, 20, 1, 2f, 0f);
		Assert.Equal(red, m.colors[80]);
		// Passing true mirrors the quad, so corner 0 moves from x = 1 to x = -1.
		At(v, 21, 0, -1f, 0.5f);
		At(v, 21, 1, 1f, -0.5f);
		Assert.Equal(white, m.colors[84]);
		At(v, 22, 0, 3.5f, 0.5f);
		At(v, 22, 1, 1f, -0.5f);
		At(v, 23, 0, -1f, 0.5f);
		At(v, 24, 0, 0f, 0.5f);
		At(v, 24, 1, 2f, -0.5f);
		// Top-left anchored, in the corner order: the top UVs land on the top corners.
		At(v, 25, 0, 4f, 2f);
		At(v, 25, 1, 1f, -2f);
		At(v, 25, 2, 1f, 2f);
	}

	[Fact]
	public void GlyphQuads() {
		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTexL(5, 0f, 0f, 2f);
		gui.drawTexLX(5, 0f, 0f, 2f);
		gui.drawTexLY(5, 0f, 0f, 2f);
		gui.drawTexLX_naname(5, 0f, 0f, 1f, 0f, 1f, default(Color), 0.1f);
		Mesh m = Upload();
		Vector3[] v = m.vertices;
		// drawTexL leaves the colour at default, while drawTexLX writes white.
		At(v, 20, 0, 2f, 1f);
		Assert.Equal(default(Color), m.colors[80]);
		At(v, 21, 0, 2f, 1f);
		Assert.Equal(white, m.colors[84]);
		At(v, 22, 0, 1f, 0.5f);
		// The slant of 0.1 moves the top corners 0 and 2 right by 0.1 and the bottom corners 1 and
		// 3 left by 0.1.
		At(v, 23, 0, 1.1f, 0.5f);
		At(v, 23, 1, -1.1f, -0.5f);
		At(v, 23, 2, -0.9f, 0.5f);
		At(v, 23, 3, 0.9f, -0.5f);
	}

	[Fact]
	public void Bands() {
		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawObi(5, 1f, 2f, 3f, 4f, blue);
		gui.drawObi_oku(50, 5, 0f, 0f, 1f, 1f);
		gui.drawObi(5, 0f, 0f, 1f, 1f);
		gui.drawObi_oku2(5, 5f, 0f, 1f, 1f);
		gui.drawObi_oku2(5, 6f, 0f, 1f, 1f);
		Mesh m = Upload();
		Vector3[] v = m.vertices;
		// drawObi(5, 1, 2, 3, 4) spans from (1, 2) to (1 + 3, 2 + 4). drawObi_oku writes its given
		// slot 50, and successive drawObi_oku2 calls fill slots 0 and 1.
		At(v, 20, 0, 4f, 6f);
		At(v, 20, 1, 1f, 2f);
		Assert.Equal(blue, m.colors[80]);
		At(v, 50, 0, 1f, 1f);
		At(v, 21, 0, 1f, 1f);
		Assert.Equal(default(Color), m.colors[84]);
		At(v, 0, 1, 5f, 0f);
		At(v, 1, 1, 6f, 0f);
	}

	[Fact]
	public void Triangles() {
		Reg(250, 250);
		Vector2 p1 = new Vector2(0f, 0f), p2 = new Vector2(1f, 0f), p3 = new Vector2(0f, 1f);
		gui.drawTri(p1, p2, p3, red);
		gui.drawTriCol(p1, p2, p3, red);
		Mesh m = Upload();
		Vector3[] v = m.vertices;
		// drawTri repeats its first point as the fourth vertex. Its colour is only bounded and
		// given alpha 0.54, whereas drawTriCol keeps red and row 250.
		At(v, 20, 0, 0f, 0f);
		At(v, 20, 1, 1f, 0f);
		At(v, 20, 2, 0f, 1f);
		At(v, 20, 3, 0f, 0f);
		Color t = m.colors[80];
		Assert.InRange(t.r, 0f, 0.14f*0.54f);
		Assert.InRange(t.g, 0f, 0.33f*0.54f);
		Assert.InRange(t.b, 0f, 0.73f*0.54f);
		Near(0.54f, t.a);
		At(v, 21, 2, 0f, 1f);
		Assert.Equal(red, m.colors[84]);
		Assert.Equal(250, Row(m.uv, 21));
	}

	[Fact]
	public void Lines() {
		Reg(356, 356);
		gui.drawLine(0f, 0f, 2f, 0f);
		gui.drawLine(0f, 0f, 0f, 2f);
		gui.drawLine(2f, 0f, 0f, 0f);
		gui.drawLine_sl(0f, 0f, 0f, 2f, default(Color), 1f);
		Mesh m = Upload();
		Vector3[] v = m.vertices;
		// Each line is a band 0.02 thick: a horizontal line is offset ±0.01 in y, and a vertical
		// one ±0.01 in x.
		At(v, 20, 0, 0f, -0.01f);
		At(v, 20, 1, 2f, 0.01f);
		At(v, 20, 2, 0f, 0.01f);
		At(v, 20, 3, 2f, -0.01f);
		At(v, 21, 0, 0.01f, 0f);
		At(v, 21, 1, -0.01f, 2f);
		// A leftward line folds from 180 degrees to 0 and gets the horizontal band.
		At(v, 22, 0, 2f, -0.01f);
		At(v, 22, 1, 0f, 0.01f);
		At(v, 23, 0, 1.01f, 0f);
		At(v, 23, 1, 0.99f, 2f);
		Assert.Equal(356, Row(m.uv, 20));
		// GetAim returns degrees, so the direction (-1, -1) gives -135.
		Near(-135f, gui.GetAim(new Vector2(0f, 0f), new Vector2(-1f, -1f)));
	}

	[Fact]
	public void Fade() {
		Reg(300, 300);
		gui.fade(0.5f);
		Mesh m = Upload();
		// Slot 99 is the last of the 100 quads. Colour index 396 is 99 × 4.
		At(m.vertices, 99, 0, 15.5f, 15.5f);
		At(m.vertices, 99, 1, -15.5f, -15.5f);
		Assert.Equal(new Color(0f, 0f, 0f, 0.5f), m.colors[396]);
		Assert.Equal(300, Row(m.uv, 99));
	}

	[Fact]
	public void Numbers() {
		Reg(2, 11);
		// With rows 2 to 11 registered, a digit d reads as row d + 2. drawNumR places 305 right to
		// left from x = 2 in steps of 1.5: 5, 0, 3 at 2, 0.5, -1. drawNumL places it left to right
		// from x = 0.
		gui.drawNumR(2, 305, 2f, 0f, 1f, 1.5f);
		gui.drawNumL(2, 305, 0f, 0f, 1f, 1.5f);
		Glyphs(Upload(), 20, new[] { 7, 2, 5, 5, 2, 7 }, new[] { 2f, 0.5f, -1f, 0f, 1.5f, 3f });
	}

	[Fact]
	public void MainStripText() {
		Reg(0, 40);
		gui.drawTextC(0, "HI", 1f, 1f, 1f);
		gui.drawTextL(0, "IT", 1f, 0f, 1f, 1f);
		gui.drawTextR(0, "IT", 1f, 0f, 1f, 1f);
		gui.drawTextCX(0, "HI", 2f, 0f, 1f, 1f);
		float len = gui.drawTextC_width(0, "WI", 0f, 1f, 1f);
		gui.drawTextCX_naname_cl(0, "ABC", 0f, 0f, 1f, 1f, red, 0f, 1f, 0f, 2, blue);
		gui.drawTextC_sl(0, "A", 0f, 1f, 1f, default(Color), 3f);
		Mesh m = Upload();
		Glyphs(m, 20, new[] { 21, 22, 22, 33, 33, 22, 21, 22, 36, 22, 14, 15, 16, 14 },
			new[] { -0.5f, 0.42f, 0.92f, 1.81f, 1.03f, 0.14f, 1.5f, 2.42f, -0.5f, 0.62f, -1f, 0f, 1f, 3f });
		// Doubling the size from 1 to 2 doubles the width of "WI" from 1.4 to 2.8.
		Near(1.4f, len);
		Near(2.8f, gui.textWidth("WI", 2f, 1f));
		Color[] c = m.colors;
		// In "ABC" the first glyph keeps red, and the next two take blue.
		Assert.Equal(red, c[30*4]);
		Assert.Equal(blue, c[31*4]);
		Assert.Equal(blue, c[32*4]);
	}

	[Fact]
	public void NumericStripText() {
		Reg(0, 11);
		gui.drawTextL_bigmen(0, "12:34", 0f, 0f, 1f, 1f);
		gui.drawTextR_bigmen(0, "12:34", 4f, 0f, 1f, 1f);
		gui.drawTextC_bigmen(0, "1.5", 0f, 1f, 1f);
		gui.drawTextC_bigmenX(0, "12", 0f, 1f, 1f, default(Color), 0f, 3f);
		// The numeric strip uses a different order: '1' is row 1, ':' is row 10 and '.' is row 11.
		Glyphs(Upload(), 20, new[] { 1, 2, 10, 3, 4, 4, 3, 10, 2, 1, 1, 11, 5, 1, 2 },
			new[] { 0f, 1f, 2f, 3f, 4f, 4f, 3f, 2f, 1f, 0f, -1f, 0f, 1f, 2.5f, 3.5f });
	}

	[Fact]
	public void Score() {
		Reg(0, 9);
		Reg(300, 301);
		// Scores below 1000 take five quads and 1234 takes six, with rows 300 and 301 between the
		// digits.
		Assert.Equal(new[] { 0, 300, 0, 0, 301 }, Rows(() => gui.drawscore(0, 0.1f, 0.01f, 0f), 5));
		Vector3[] v = Upload().vertices;
		float asp = 1920f/1080f;
		Near(0.1f*asp, v[80].x - v[81].x);
		// Slot 21 is narrower than slot 20 by the factor in this assert.
		Near(0.1f*asp*0.37037036f, v[84].x - v[85].x);
		Assert.Equal(new[] { 0, 300, 0, 7, 301 }, Rows(() => gui.drawscore(7, 0.1f, 0.01f, 0f), 5));
		Assert.Equal(new[] { 0, 300, 4, 2, 301 }, Rows(() => gui.drawscore(42, 0.1f, 0.01f, 0f), 5));
		Assert.Equal(new[] { 1, 2, 300, 3, 4, 301 }, Rows(() => gui.drawscore(1234, 0.1f, 0.01f, 0f), 6));
	}

	[Fact]
	public void Timers() {
		Reg(0, 26);
		TimeSpan t1 = new TimeSpan(0, 0, 12, 34, 567);
		TimeSpan t2 = TimeSpan.FromMilliseconds(1050);
		int[] hundredths = { 0, 0, 10, 0, 1, 11, 0, 5 };
		// 12:34.567 reads as digits 1 2, row 10, 3 4, row 11, 5 6 7. 1050 ms reads as 00, 10, 01,
		// 11, 05.
		Assert.Equal(new[] { 1, 2, 10, 3, 4, 11, 5, 6, 7 }, Rows(() => gui.drawTime(0, 0.1f, 0f, 0f, t1), 9));
		Assert.Equal(hundredths, Rows(() => gui.drawTime2(0, 0.1f, 0f, 0f, t2), 8));
		Assert.Equal(hundredths, Rows(() => gui.drawTime3(0, 0.1f, 0f, 0f, t2), 8));
		// drawTime4 draws the same layout with every row raised by 15.
		Assert.Equal(new[] { 15, 15, 25, 15, 16, 26, 15, 20 }, Rows(() => gui.drawTime4(0.1f, 0f, 0f, t2), 8));
		Assert.Equal(hundredths, Rows(() => gui.drawTime4_xp(0.1f, 0f, 2f, 0f, t2), 8));
		Vector3[] v = Upload().vertices;
		Near(1.95f, (v[80].x + v[81].x) * 0.5f);
		Assert.Equal(new[] { 1, 2, 10, 3, 4, 11, 5, 6 }, Rows(() => gui.drawTime4str(0.1f, 0f, 0f, "123456"), 8));
		Assert.Equal(new[] { 2, 2, 12, 2, 3, 0, 2, 7 }, Rows(() => gui.drawTime4nnn1(1f, 1f, 0f, t2), 8));
		Assert.Equal(new[] { 11, 12, 20, 13, 14, 20, 15, 16 }, Rows(() => gui.drawTime6(0, 0.1f, 0f, 0f, t1), 8));
	}

	[Fact]
	public void ButtonHitTest() {
		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTex_NX(5, 3f, 2f, 1f, 0f, 1f, default(Color), false, false, 4);
		Assert.True(gui.touch_chk(4, Px(3f, 2f), 1f));
		// 0.1 of the width and height beyond the corner: outside, but inside the 1.2 margin.
		Assert.False(gui.touch_chk(4, Px(4.2f, 2.6f), 1f));
		Assert.True(gui.touch_chk(4, Px(4.2f, 2.6f), 1.2f));
		// The fourth argument lets x = 4.3 count as a hit at a margin of 1.
		Assert.True(gui.touch_chk(4, Px(4.3f, 2f), 1f, 0.5f));
		Vector2 p = Px(3f, 2f);
		Input.mousePosition = new Vector3(p.x, p.y);
		// touch_chkN takes its point from Input.mousePosition.
		Assert.True(gui.touch_chkN(4, 1f));
		p = Px(5f, 2f);
		Input.mousePosition = new Vector3(p.x, p.y);
		Assert.False(gui.touch_chkN(4, 1f));
		p = Px(4.2f, 2.6f);
		Input.mousePosition = new Vector3(p.x, p.y);
		Assert.True(gui.touch_chkN(4, 1.2f));
	}

	[Fact]
	public void TextOutsideItsStripAndNegativeNumbersThrow() {
		Reg(0, 40);
		// A lowercase letter, or a letter passed to the numeric strip, is not in the strip's
		// lookup. A negative number throws while being formatted.
		Assert.Throws<KeyNotFoundException>(() => gui.drawTextC(0, "hi", 0f, 1f, 1f));
		Assert.Throws<KeyNotFoundException>(() => gui.drawTextL_bigmen(0, "A", 0f, 0f, 1f, 1f));
		Assert.Throws<FormatException>(() => gui.drawNumL(2, -5, 0f, 0f, 1f, 1f));
	}

	[Fact]
	public void SecondInitKeepsTheFirstSizes() {
		gui.init(200, 2000);
		// After the second init, entry 1500 and slot 150 still throw, so the sizes of 1000 and 100
		// from the first init remain.
		Assert.Throws<IndexOutOfRangeException>(() => gui.setTexParams(1500, 0, 0, 1, 1));
		Assert.Throws<IndexOutOfRangeException>(() => gui.drawObi_oku(150, 0, 0f, 0f, 1f, 1f));
	}
}
