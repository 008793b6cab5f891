/*
 * Shows one tile of a texture cut into a uvAnimationTileX by uvAnimationTileY grid by setting the
 * main texture offset and scale each frame. Unless manual_frame is set, current_frame rises at ten
 * units per second and resets to 0 once it passes 4, adding up to four tiles to the base frame.
 */
using UnityEngine;

public class AnimatedTextureUV_frame : MonoBehaviour {

public int uvAnimationTileX = 24;
public int uvAnimationTileY = 1;

public float frame =  1;
public bool manual_frame;
float current_frame;

void Update () 
{
if (!manual_frame)
	{
	current_frame += Time.deltaTime*10;
	if (current_frame>4) current_frame = 0;
	}
set_frame ();
}

private void set_frame ()
{
// frame counts from 1, so frame 3 with current_frame 2.7 gives index 2 + 2 = 4.
int index = (int)(frame-1) + (int)current_frame;

index %= uvAnimationTileX * uvAnimationTileY;

Vector2 size = new Vector2 ( 1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY );

int uIndex = index % uvAnimationTileX;
int vIndex = index / uvAnimationTileX;

// Rows are counted from the top, so the V offset is flipped; with one row, size.y is 1 and the
// offset y is 0.
Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);

GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
GetComponent<Renderer>().material.SetTextureScale  ("_MainTex", size);
}

}
