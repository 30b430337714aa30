/*
 * Creates objects and UI parts for the scene builders and sets component members by name the way
 * the editor would. Obj makes and parents an object, and Add puts a component on a new one. Img,
 * Label, Btn and Field layer UI components on top of those two. Set writes members through
 * reflection whatever their access. Popup, ErrorBox and Flash use these to assemble the shared
 * dialogs, each with its visible part hidden at first.
 */
using System;
using System.Reflection;
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>Small helpers the scene builders share: objects, UI parts and inspector-style field setting.</summary>
    public static class Kit
    {
        /// <summary>
        /// DeclaredOnly limits each lookup to one class; Set climbs the base classes itself, which
        /// is how private members declared on a base class are reached.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // worldPositionStays false keeps the new object's local position, rotation and
                // scale as created, instead of adjusting them to keep its world placement.
                go.transform.SetParent(parent.transform, false);
            }
            if (!active)
            {
                // Deactivation happens after parenting, so the object is created active and then
                // hidden.
                go.SetActive(false);
            }
            return go;
        }

        public static T Add<T>(string name, GameObject parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        /// <summary>Sets a serialized field or property, private or public, declared on the type or a base class.</summary>
        public static void Set(object target, string member, object value)
        {
            // Example: a private field declared on a base class is not seen by the derived type's
            // DeclaredOnly lookup, so the loop climbs BaseType until it finds it. At each level a
            // field wins over a property, and a property without a setter is passed over. A value
            // of the wrong type makes SetValue throw.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(member, All);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
                var p = t.GetProperty(member, All);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, value);
                    return;
                }
            }
            // When no level has the member, the exception names the target's type and the member.
            throw new MissingMemberException(target.GetType().Name, member);
        }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Img(string name, GameObject parent, string sprite = null)
        {
            var i = Add<Image>(name, parent);
            if (sprite != null)
            {
                i.sprite = Sprite(sprite);
            }
            return i;
        }

        public static Sprite Sprite(string name)
        {
            // The type is written in full because, inside Kit, the bare name Sprite means this
            // method.
            return UnityEngine.Sprite.Create(name);
        }

        public static Button Btn(string name, GameObject parent, UnityAction onClick, string label = null)
        {
            // A button is an Image with a Button on it, and the optional label is a child named
            // "Text".
            var b = Img(name, parent).gameObject.AddComponent<Button>();
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            if (label != null)
            {
                Label("Text", b.gameObject, label);
            }
            return b;
        }

        public static InputField Field(string name, GameObject parent)
        {
            return Img(name, parent).gameObject.AddComponent<InputField>();
        }

        /// <summary>The scene's message popup, hidden until shown; sprites and text wired as in the inspector.</summary>
        public static popupScript Popup(GameObject parent)
        {
            // The popup object is hidden from the start and carries an Image and an Animator
            // besides popupScript.
            var go = Obj("Popup", parent, false);
            go.AddComponent<Image>();
            go.AddComponent<Animator>();
            var p = go.AddComponent<popupScript>();
            p.InfoSprite = Sprite("popup_info");
            p.WarningSprite = Sprite("popup_warning");
            p.SuccessSprite = Sprite("popup_success");
            p.DangerSprite = Sprite("popup_danger");
            p.txtMessage = Label("TxtMessage", go);
            return p;
        }

        /// <summary>The scene's error box, its panel hidden; its button hands the category to the handler (the scene's OnSystemError_Handler).</summary>
        public static ErrorMessageBox ErrorBox(GameObject parent, Action<ErrorCategory> handler)
        {
            var go = Obj("ErrorBox", parent);
            var e = go.AddComponent<ErrorMessageBox>();
            // Only the panel is hidden; the ErrorBox object itself stays active.
            var panel = Obj("Panel", go, false);
            Set(e, "Panel", panel);
            Set(e, "SeverityImage", Img("Severity", panel));
            foreach (var s in new[] { "Info", "Warning", "Success", "Danger" })
            {
                // Sprite names come from lower-casing the severity, so InfoSprite gets
                // "error_info".
                Set(e, s + "Sprite", Sprite("error_" + s.ToLowerInvariant()));
            }
            Set(e, "txtTitle", Label("TxtTitle", panel));
            Set(e, "txtMessage", Label("TxtMessage", panel));
            var action = Btn("BtnAction", panel, null, "");
            Set(e, "ActionButton", action);
            // The action label is looked up with inactive objects included, because the panel
            // holding it is inactive.
            Set(e, "txtButton", action.GetComponentInChildren<Text>(true));
            Set(e, "CloseButton", Btn("BtnClose", panel, null, "X"));
            // The Action is wrapped in a UnityAction because AddListener takes that delegate type.
            e.OnButtonClick.AddListener(new UnityAction<ErrorCategory>(handler));
            return e;
        }

        public static FlashMsgBox Flash(GameObject parent)
        {
            var go = Obj("FlashMsg", parent, false);
            go.AddComponent<Image>();
            Label("TxtMessage", go, "");
            // The FlashMsgBox component is added last, after its Image and label already exist.
            return go.AddComponent<FlashMsgBox>();
        }
    }
}
