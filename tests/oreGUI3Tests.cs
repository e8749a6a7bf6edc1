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

	Mesh Upload() {
		go.SendMessage("Update");
		return go.GetComponent<MeshFilter>().mesh;
	}

	static void Near(float expected, float actual) {
		Assert.InRange(actual, expected - 1e-4f, expected + 1e-4f);
	}

	[Fact]
	public void SetUpAndUpload() {
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		int[] tri = mesh.triangles;
		Assert.Equal(600, tri.Length);
		Assert.Equal(new[] { 28, 29, 30, 31, 29, 28 }, tri[42..48]);

		gui.setTexParams(5, 0, 0, 64, 32);
		gui.drawTex(5, 1f, 2f);
		mesh = Upload();
		Near(2f, mesh.vertices[80].x);
		Near(2.5f, mesh.vertices[80].y);

		gui.activing = false;
		gui.Clear();
		gui.drawTex(5, -3f, 0f);
		mesh = Upload();
		Near(2f, mesh.vertices[80].x);
	}
}
