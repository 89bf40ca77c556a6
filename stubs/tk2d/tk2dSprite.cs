// Stand-in for 2D Toolkit: sprite collections, sprites, sliced sprites and text meshes
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 size;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public float halfTargetHeight;
	public tk2dSpriteDefinition[] spriteDefinitions;

	public int GetSpriteIdByName(string name)
	{
		return Array.FindIndex(spriteDefinitions, d => d.name == name);
	}
}

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] protected tk2dSpriteCollectionData collection;
	[SerializeField] protected int _spriteId;
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; UpdateBounds(); }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; UpdateBounds(); }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (collection == null || collection.spriteDefinitions == null || _spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length)
				return null;
			return collection.spriteDefinitions[_spriteId];
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; UpdateBounds(); }
	}

	public bool FlipX
	{
		get { return _scale.x < 0f; }
		set
		{
			if (value != FlipX)
			{
				_scale.x = -_scale.x;
				UpdateBounds();
			}
		}
	}

	public void SetSprite(string name)
	{
		int id = GetSpriteIdByName(name);
		if (id < 0)
			Debug.LogError("tk2d: no sprite named " + name + " in the collection of " + gameObject.name);
		else
			spriteId = id;
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public int GetSpriteIdByName(string name)
	{
		return collection == null ? -1 : collection.GetSpriteIdByName(name);
	}

	protected virtual Vector2 UnscaledSize()
	{
		tk2dSpriteDefinition def = CurrentSprite;
		return def == null ? new Vector2(0f, 0f) : def.size;
	}

	public Bounds GetBounds()
	{
		Vector2 size = UnscaledSize();
		// Always centred on the origin with zero depth; real 2D Toolkit takes bounds from the
		// sprite definition, including its anchor offset.
		return new Bounds(Vector3.zero, new Vector3(Math.Abs(size.x * _scale.x), Math.Abs(size.y * _scale.y), 0f));
	}

	protected void UpdateBounds()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			r.localBounds = GetBounds();
	}

	void Awake()
	{
		UpdateBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] protected Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; UpdateBounds(); }
	}

	protected override Vector2 UnscaledSize()
	{
		float pixelsPerUnit = collection != null && collection.halfTargetHeight > 0f ? collection.halfTargetHeight * 2f : 1f;
		return new Vector2(_dimensions.x / pixelsPerUnit, _dimensions.y / pixelsPerUnit);
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] protected string _text = "";

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	/// <summary>
	/// Empty in this stub, so setting text only changes the stored string; real 2D Toolkit's Commit
	/// rebuilds the text mesh.
	/// </summary>
	public void Commit()
	{
	}
}
