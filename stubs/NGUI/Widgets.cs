// Small working replacement for NGUI's widgets: UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UIAtlas.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot {
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget {
	public string text = string.Empty;
	public int fontSize = 20;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

public class UIBasicSprite : UIWidget {
	public enum Flip {
		Nothing,
		Horizontally,
		Vertically,
		Both
	}

	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite {
	public string spriteName = string.Empty;
	public UIAtlas atlas;
}

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}

public class UISpriteData {
	public string name;
	public int width;
	public int height;
}

// 絵が無いので、どのスプライトも同じ大きさの空の絵
public class UIAtlas : MonoBehaviour {
	public const int PlaceholderSize = 256;

	/// <summary>
	/// Any name, even one the atlas lacks, gives 256×256 sprite data, unlike NGUI, which gives null
	/// for unknown names.
	/// </summary>
	public UISpriteData GetSprite(string name) {
		return new UISpriteData { name = name, width = PlaceholderSize, height = PlaceholderSize };
	}
}
