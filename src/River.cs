/*
 * Animates a material texture as a flipbook, stepping its offset and scale through the cells of a
 * grid. Start sets the first frame and Update recomputes it each frame from elapsed time, on
 * IsGameObject if set or else on this object's renderer. When IfMoveText is on, Update also
 * scrolls a second texture property on IsGameObject at a constant speed.
 */
using UnityEngine;

/// <summary>
/// River.
/// </summary>
public class River : MonoBehaviour {
	
	public int colCount =  4;
	public int rowCount =  4;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int totalCells = 4;
	public int fps = 10;
	private Vector2 offset; 
	
	public Renderer IsGameObject;
	public string TextToAnim="_MainTex";
	
	public bool IfMoveText;
	public string TextToAnimMove="_MainTex";
	public float scrollSpeedX = 0.05f;
	public float scrollSpeedY = 0f;
	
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
			
		if(IfMoveText)
			MoveText( IsGameObject, TextToAnimMove);
		
	}
	
	public void MoveText ( Renderer Obj ,   string TextName){
		// The offset grows linearly with elapsed time: at 20 s with scrollSpeedX 0.05, the x
		// offset is 1.0, one full texture width.
		float offsetX = Time.time * scrollSpeedX;
        float offsetY = Time.time * scrollSpeedY;
        Obj.material.SetTextureOffset(TextName, new Vector2(offsetX, offsetY));
	}
	
	
	public void SetSpriteAnimation ( Renderer Obj ,  int colCount ,  int rowCount ,  int rowNumber ,  int colNumber ,  int totalCells ,  int fps  ){
		// The frame number comes from elapsed time and wraps at totalCells. totalCells and
		// colCount must not be zero, because integer modulo and division by zero throw.
		int index  = (int)(Time.time * fps);
       	index = index % totalCells;
		Vector2 size = new Vector2 (1.0f / colCount, 1.0f / rowCount);
       	int uIndex = index % colCount;
  		int vIndex = index / colCount;
        // V is counted from the top: row 0 starts at 1 - size.y, and each further row moves one
        // cell height down. Example with the defaults at 0.35 s: index 3, size (0.25, 0.25), u 3,
        // v 0, offset (0.75, 0.75).
        offset = new Vector2 ((uIndex+colNumber) * size.x, (1.0f - size.y) - (vIndex+rowNumber) * size.y);
        Obj.material.SetTextureOffset (TextToAnim, offset);
        Obj.material.SetTextureScale  (TextToAnim, size);
	
	}
	
}
