// Stand-in for AtlasImage: an Image whose sprite is picked by name from a sprite atlas.
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class AtlasImage : Image
{
    [SerializeField] SpriteAtlas _atlas;
    [SerializeField] string _spriteName;

    public SpriteAtlas atlas
    {
        get { return _atlas; }
        set
        {
            _atlas = value;
            UpdateSprite();
        }
    }

    public string spriteName
    {
        get { return _spriteName; }
        set
        {
            _spriteName = value;
            UpdateSprite();
        }
    }

    void UpdateSprite()
    {
        if (_atlas != null && !string.IsNullOrEmpty(_spriteName)) sprite = _atlas.GetSprite(_spriteName);
    }
}
