// The build's scene list, built in code as the scene files would hold them: Loader, Main (MainScene.cs) and
// JoystickDemo; plus the small builder helpers the scenes share. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            // Each name maps to the delegate that builds that scene; Program opens Loader by
            // default.
            SceneManager.Register("Loader", BuildLoader);
            SceneManager.Register("Main", MainScene.Build);
            SceneManager.Register("JoystickDemo", BuildJoystickDemo);
        }

        static void BuildLoader()
        {
            B.Go("GameGlobal").AddComponent<GameGlobal>();
            // The Loader scene holds only the global object and a LoadSceneOnStart that names
            // Main.
            B.Go("Loader").AddComponent<LoadSceneOnStart>().SceneName = "Main";
        }

        static void BuildJoystickDemo()
        {
            var canvas = B.MakeCanvas("Canvas");
            // Centred at (-300, -800) on the 1125x2436 canvas, whose half height is 1218, so it
            // sits in the lower left.
            var fixedJs = B.Img("FixedJoystick", canvas, 200, 200, -300, -800);
            var fj = fixedJs.gameObject.AddComponent<FixedJoystick>();
            // The joystick's own rect is its background, and its 80x80 handle is a centred child.
            fj.background = fixedJs.rectTransform;
            fj.handle = B.Img("Handle", fixedJs.transform, 80, 80).rectTransform;
            // The 3D player sits at the world origin, outside the canvas.
            B.Go("Player3D", null, 0, 0, 0).AddComponent<Player3DExample>().joystick = fj;

            // The floating area spans the full canvas width and 1200 high, centred at y -600, so
            // it covers y -1200 to 0 of the lower half.
            var floating = B.Ui("FloatingJoystick", canvas, 1125, 1200, 0, -600);
            // The clear Image is invisible but gives the area a Graphic that UI raycasts can hit.
            floating.AddComponent<Image>().color = Color.clear;
            var flj = floating.AddComponent<FloatingJoystick>();
            flj.background = B.Img("Background", floating.transform, 200, 200).rectTransform;
            // The handle is a child of the background, so it moves with it.
            flj.handle = B.Img("Handle", flj.background, 80, 80).rectTransform;
            B.Ui("Player2D", canvas, 100, 100).AddComponent<Player2DExample>().joystick = flj;
        }
    }

    /// <summary>Builder helpers: objects, UI elements, values.</summary>
    public static class B
    {
        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            // SetParent with false keeps local values, so x, y, z are always local to the parent,
            // or world coordinates when there is none.
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }
        /// <summary>
        /// The Component overload adds to that component's GameObject, which is how builders chain
        /// off components they already hold.
        /// </summary>
        public static T Add<T>(this Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

        public static RectTransform Rt(this Component c) { return c.GetComponent<RectTransform>(); }

        /// <summary>A UI object: RectTransform of the size, at (x, y) from its parent's centre.</summary>
        /// <summary>The transform of a parent given as a GameObject or a component (null for none).</summary>
        public static Transform T(Object o)
        {
            // A GameObject is checked first, then a Component. Null or any other Object gives
            // null, and Ui then leaves the element without a parent.
            var g = o as GameObject;
            if (g != null) return g.transform;
            var c = o as Component;
            return c != null ? c.transform : null;
        }

        public static GameObject Ui(string name, Object parent, float w, float h, float x = 0, float y = 0)
        {
            // The object is created with its RectTransform from the start. A new RectTransform's
            // anchors are centred, so anchoredPosition (x, y) is measured from the parent's
            // centre.
            var g = new GameObject(name, typeof(RectTransform));
            var rt = g.GetComponent<RectTransform>();
            if (T(parent) != null) rt.SetParent(T(parent), false);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return g;
        }

        /// <summary>A root canvas filling the 1125x2436 reference screen, centred on the screen.</summary>
        public static Transform MakeCanvas(string name)
        {
            var g = Ui(name, null, 1125, 2436);
            // The canvas is placed at the screen's centre, at half of Screen.width and
            // Screen.height.
            g.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            g.AddComponent<Canvas>();
            return g.transform;
        }

        public static Image Img(string name, Object parent, float w, float h, float x = 0, float y = 0)
        {
            var i = Ui(name, parent, w, h, x, y).AddComponent<Image>();
            // Each image gets its own fresh blank sprite from Spr.
            i.sprite = Spr();
            return i;
        }

        public static Text Txt(string name, Object parent, string text, float x = 0, float y = 0, float w = 600, float h = 100)
        {
            var t = Ui(name, parent, w, h, x, y).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A Button with its own Image (target graphic) and, when label is given, a child "Label" Text.</summary>
        public static Button Btn(string name, Object parent, string label, float x = 0, float y = 0, float w = 400, float h = 140)
        {
            var img = Img(name, parent, w, h, x, y);
            var b = img.Add<Button>();
            b.targetGraphic = img;
            // The label fills the whole button with the same width and height.
            if (label != null) Txt("Label", b.transform, label, 0, 0, w, h);
            return b;
        }

        public static Toggle Tog(string name, Object parent, string label, float x = 0, float y = 0)
        {
            var img = Img(name, parent, 400, 100, x, y);
            var t = img.Add<Toggle>();
            t.targetGraphic = img;
            // The toggle is fixed at 400x100, while its label takes Txt's default 600x100.
            Txt("Label", t.transform, label);
            return t;
        }

        public static InputField Field(string name, Object parent, string text, float x = 0, float y = 0)
        {
            var img = Img(name, parent, 600, 120, x, y);
            var f = img.Add<InputField>();
            // The Text child starts with the same string that the field's text is then set to.
            f.textComponent = Txt("Text", f.transform, text);
            f.text = text;
            return f;
        }

        public static Sprite Spr() { return new Sprite(); }

        public static AnimationCurve Ease() { return AnimationCurve.EaseInOut(0, 0, 1, 1); }

        public static float[] Grow(float start, float step, float mul = 1)
        {
            var a = new float[4];
            // Four entries, each (start + step·i) times mul: Grow(1, 0.2) gives 1, 1.2, 1.4, 1.6.
            for (int i = 0; i < 4; i++) a[i] = (start + step * i) * mul;
            return a;
        }
    }
}
