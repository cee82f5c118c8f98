using UnityEngine;

public class IconConfigMgr : MonoBehaviour {
	public Material iconMaterial;//material that contains an icon sprite at 0,0.
	
	protected int imageWidth;
	protected int imageHeight;
	
	public int iconsPerRow = 8;
	//base icon size in pixels
	protected int iconSizePixels;
	
	//size of uv blocks.
	protected float uvSize;
	
	void Awake(){
		imageWidth = iconMaterial.mainTexture.width;
		imageHeight = iconMaterial.mainTexture.height;
		
		// Icons are assumed square and laid out in rows; a 512 px sheet with 8 per row gives 64 px
		// icons.
		iconSizePixels = imageWidth / iconsPerRow;
		
		// The same uvSize is used on both axes, so a sheet that isn't square stretches rows
		// vertically.
		uvSize = (float)iconSizePixels / (float)imageWidth;
	}
	
	//change uv vals to point to the given icon.
	public void configure(SimpleGUIMesh elem, int iconId){
		elem.uvLL = calcUV(iconId);
		elem.uvSize = new Vector2(uvSize, uvSize); 
		elem.updateUVs(elem.uvLL, elem.uvLL + elem.uvSize);
		elem.updateMesh();
	}
	
	//calc the uvs of a block type, based on index.  0 is the lower left block of a spritemap,
	//type 1 is the next block to the right.  Wrap around to the second row after the end of a row.
	protected Vector2 calcUV(int index){
		// With 8 per row, index 10 is row 1, col 2, so uvLL = (0.25, 0.125).
		int row = index / iconsPerRow;
		int col = index % iconsPerRow;
		return(new Vector2(col * uvSize, row * uvSize));
	}
}
