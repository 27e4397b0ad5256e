/*
 * Builds name-keyed lookup maps of a UI object's child Buttons, Texts, Images, RawImages and
 * RectTransforms, and offers static helpers that instantiate prefabs under a parent. Each
 * InitInternal method fills its map once, scanning every child (inactive ones too), and the
 * matching Remove method destroys the found GameObject and drops its key. OnDestroy clears and
 * nulls every map, then sets IsDestroyed. Maps are null until their InitInternal method runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Base for UI views; subclasses call the InitInternal methods they need before reading the
    /// matching dictionary.
    /// </summary>
    public class IBaseUi : ViewController
    {
        private Dictionary<string, Button> _buttons;
        public Dictionary<string, Button> Buttons { get => _buttons; private set => _buttons = value; }

        private Dictionary<string, Text> _labels;
        public Dictionary<string, Text> Labels { get => _labels; private set => _labels = value; }

        private Dictionary<string, Image> _sprites;
        public Dictionary<string, Image> Sprites { get => _sprites; private set => _sprites = value; }

        private Dictionary<string, RectTransform> _rectTransforms;
        public Dictionary<string, RectTransform> RectTransforms { get => _rectTransforms; private set => _rectTransforms = value; }

        private Dictionary<string, RawImage> _textures;
        public Dictionary<string, RawImage> Textures { get => _textures; private set => _textures = value; }

        /// <summary>
        /// Both ids are hidden in the Inspector and start as Null, so code elsewhere must assign
        /// them.
        /// </summary>
        [HideInInspector]
        public BF_Enum.eGameUi m_eUi = BF_Enum.eGameUi.Null;

        [HideInInspector]
        public BF_Enum.eGameBaseUi m_ePopupUi = BF_Enum.eGameBaseUi.Null;

        /// <summary>
        /// True only once OnDestroy has run to its end; an override that skips base.OnDestroy never
        /// sets it.
        /// </summary>
        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// Each map is checked for null first, because a view may never have called the matching
        /// InitInternal method.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (null != Labels)
            {
                Labels.Clear();
                Labels = null;
            }

            if (null != Buttons)
            {
                Buttons.Clear();
                Buttons = null;
            }

            if (null != Sprites)
            {
                Sprites.Clear();
                Sprites = null;
            }

            if (null != RectTransforms)
            {
                RectTransforms.Clear();
                RectTransforms = null;
            }

            if (null != Textures)
            {
                Textures.Clear();
                Textures = null;
            }

            IsDestroyed = true;
        }
        protected void InitInternalLabel()
        {
            // Runs once: a second call returns while the map exists, so children added later are
            // not picked up.
            if (null != Labels)
                return;

            Labels = new Dictionary<string, Text>();
            // Passing true includes inactive children; the search also covers this object itself.
            Text[] labels = GetComponentsInChildren<Text>(true);
            foreach (Text label in labels)
            {
                // When several children share a name, only the first one found is kept and the
                // rest are skipped.
                if (Labels.ContainsKey(label.gameObject.name))
                    continue;

                Labels.Add(label.gameObject.name, label);
            }
        }

        /// <summary>
        /// A missing map or an unknown key is ignored and nothing is destroyed.
        /// </summary>
        protected void RemoveLabel(string key)
        {
            if (null == Labels || !Labels.ContainsKey(key))
                return;

            // Destroys the whole GameObject, not just the Text; entries for that object in the
            // other maps stay in place.
            Object.Destroy(Labels[key].gameObject);
            Labels.Remove(key);
        }

        protected void InitInternalButton()
        {
            if (null != Buttons)
                return;

            Buttons = new Dictionary<string, Button>();
            Button[] buttons = GetComponentsInChildren<Button>(true);
            foreach (Button button in buttons)
            {
                if (Buttons.ContainsKey(button.gameObject.name))
                    continue;

                Buttons.Add(button.gameObject.name, button);
            }
        }

        protected void RemoveButton(string key)
        {
            if (null == Buttons || !Buttons.ContainsKey(key))
                return;

            Object.Destroy(Buttons[key].gameObject);
            Buttons.Remove(key);
        }

        protected void InitInternalSprite()
        {
            if (null != Sprites)
                return;

            Sprites = new Dictionary<string, Image>();
            Image[] sprites = GetComponentsInChildren<Image>(true);
            foreach (Image sprite in sprites)
            {
                if (Sprites.ContainsKey(sprite.gameObject.name))
                    continue;

                Sprites.Add(sprite.gameObject.name, sprite);
            }
        }

        protected void RemoveSprite(string key)
        {
            if (null == Sprites || !Sprites.ContainsKey(key))
                return;

            Object.Destroy(Sprites[key].gameObject);
            Sprites.Remove(key);
        }

        protected void InitInternalTexture()
        {
            if (null != Textures)
                return;

            Textures = new Dictionary<string, RawImage>();
            RawImage[] _Textures = GetComponentsInChildren<RawImage>(true);
            foreach (RawImage Texture in _Textures)
            {
                if (Textures.ContainsKey(Texture.gameObject.name))
                    continue;

                Textures.Add(Texture.gameObject.name, Texture);
            }
        }

        protected void RemoveTexture(string key)
        {
            if (null == Textures || !Textures.ContainsKey(key))
                return;

            Object.Destroy(Textures[key].gameObject);
            Textures.Remove(key);
        }
        protected void InitInternalRectTransforms()
        {
            if (null != RectTransforms)
                return;

            RectTransforms = new Dictionary<string, RectTransform>();
            // Any child with a RectTransform is listed, so this map covers most named children.
            RectTransform[] _rectTransforms = GetComponentsInChildren<RectTransform>(true);
            foreach (RectTransform rectTransform in _rectTransforms)
            {
                if (RectTransforms.ContainsKey(rectTransform.gameObject.name))
                    continue;

                RectTransforms.Add(rectTransform.gameObject.name, rectTransform);
            }
        }

        protected void RemoveRectTransforms(string key)
        {
            if (null == RectTransforms || !RectTransforms.ContainsKey(key))
                return;

            Object.Destroy(RectTransforms[key].gameObject);
            RectTransforms.Remove(key);
        }
        public virtual void BaseUi_Refresh()
        {

        }
        #region For Instantiate
        /// <summary>
        /// The local position, rotation and scale are saved before SetParent and written back after
        /// it, so the object keeps its prefab-local values relative to the new parent. A null
        /// parent moves it to the scene root.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject go)
        {
            Vector3 pos = go.transform.localPosition;
            Quaternion rot = go.transform.localRotation;
            Vector3 scale = go.transform.localScale;
            go.transform.SetParent(parent != null ? parent.transform : null);
            go.transform.localPosition = pos;
            go.transform.localRotation = rot;
            go.transform.localScale = scale;

            return go;
        }
        public static GameObject CreateChild(GameObject parent, GameObject prefab)
        {
            // A null prefab makes Instantiate throw.
            GameObject go = Instantiate(prefab);
            return AddChild(parent, go);
        }
        public static GameObject CreateChildFromResources(GameObject parent, string assetPath)
        {
            // Resources.Load returns null when nothing is at the path or the asset is not a
            // GameObject, and CreateChild then fails on that null prefab.
            GameObject prefab = Resources.Load(assetPath) as GameObject;
            return CreateChild(parent, prefab);
        }
        #endregion
    }
}
