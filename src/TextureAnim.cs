/*
 * Plays a flipbook animation by stepping a material texture's offset and scale through the cells
 * of a grid. It works on the IsGameObject renderer if one is set, or else on this object's own
 * renderer. Start sets the first frame and Update recomputes it each frame from elapsed time.
 */
using UnityEngine;

/// <summary>
/// Texture anim.
/// </summary>
public class TextureAnim : MonoBehaviour {

	
	public int colCount =  4;
	public int rowCount =  4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	private Vector2 offset; 
	
	public Renderer IsGameObject;
	public string TextToAnim="_MainTex";
	
	public void Start (){
		if(IsGameObject)
			SetSpriteAnimation(IsGameObject, colCount , rowCount, rowNumber, colNumber, totalCells, fps);
		else
			SetSpriteAnimation(transform.renderer, colCount , rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	public void Update (){
		if(IsGameObject)
			SetSpriteAnimation(IsGameObject, colCount , rowCount, rowNumber, colNumber, totalCells, fps);
		else
			SetSpriteAnimation(transform.renderer, colCount , rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	
	public void SetSpriteAnimation ( Renderer Obj ,  int colCount ,  int rowCount ,  int rowNumber ,  int colNumber ,  int totalCells ,  int fps  ){
		int index  = (int)(Time.time * fps);
       	// index wraps from 0 to totalCells - 1. totalCells and colCount must be nonzero, because
       	// integer modulo and division by zero throw.
       	index = index % totalCells;
		Vector2 size = new Vector2 (1.0f / colCount, 1.0f / rowCount);
       	int uIndex = index % colCount;
  		int vIndex = index / colCount;
        // Example with colCount 2, rowCount 2, totalCells 4 and index 3: size (0.5, 0.5), u 1, v
        // 1, offset (0.5, 0), which is the bottom-right cell.
        offset = new Vector2 ((uIndex+colNumber) * size.x, (1.0f - size.y) - (vIndex+rowNumber) * size.y);
        Obj.material.SetTextureOffset (TextToAnim, offset);
        Obj.material.SetTextureScale  (TextToAnim, size);
}
	
	
	
	
	
}
