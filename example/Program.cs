// Plays Unity's part for one frame: draws the given text centred with drawTextC and prints each
// quad it drew, read back from the GameObject's mesh.
using System;
using UnityEngine;

string text = args.Length > 0 ? args[0] : "HELLO 123";
string mojis = "./0123456789:?ABCDEFGHIJKLMNOPQRSTUVWXYZ ";

GameObject go = new GameObject();
oreGUI3 gui = go.AddComponent<oreGUI3>();
go.SendMessage("Start");
gui.init();
for(int a=0; a<mojis.Length; a+=1) {
	gui.setTexParams(a, a*24f, 0f, 24f, 24f);
}
gui.Clear();
gui.drawTextC(0, text, 0f, 1f, 1f);
go.SendMessage("Update");

Mesh mesh = go.GetComponent<MeshFilter>().mesh;
Vector3[] v = mesh.vertices;
Vector2[] uv = mesh.uv;
for(int s=20; s<20+text.Length; s+=1) {
	Console.Write("slot " + s + " '" + text[s-20] + "':");
	for(int c=0; c<4; c+=1) {
		Console.Write(string.Format(" ({0:0.###},{1:0.###})", v[s*4+c].x, v[s*4+c].y));
	}
	Console.Write("  uv");
	for(int c=0; c<4; c+=1) {
		Console.Write(string.Format(" ({0:0.####},{1:0.####})", uv[s*4+c].x, uv[s*4+c].y));
	}
	Console.WriteLine();
}
