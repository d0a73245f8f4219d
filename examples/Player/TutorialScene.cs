using System;
using FurFight.Framework.Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The Tutorial scene: TutorialManager with its three checkpoints (trigger spheres), the target dummy and
    /// the slow loris (capsules tagged "Tutorial" on the Default layer, which the abilities' mask 513 takes in),
    /// the powerup box in PowerupManager's list, and the arrow that TutorialManager hangs on the player;
    /// TutorialGUI with every "Canvas/..." path its Awake and panels look up (the four controls with stick,
    /// arrow and locked cover, a panel per step with a fading text box, the pointers, the "don't tap" messages,
    /// the quit panel), on a canvas that maps its 1920x1080 layout onto the screen so that the controls sit on
    /// the screen areas PlayerInput reads; BlackOutEffectGUI (off until a missed attack), camera, aimers and
    /// event system. Triggers are on Ignore Raycast, so no ability stops on them. The box's spawn clip is
    /// played by a timer that then calls its events (EnableCollider, SetIdle).
    /// </summary>
    internal static class TutorialScene
    {
        /// <summary>
        /// Layer 2 is Unity's built-in Ignore Raycast layer.
        /// </summary>
        private const int IgnoreRaycast = 2;
        private const string Gui = "TutorialGUI/Canvas/";

        internal static void Build()
        {
            GameObject camera = Tables.Object("Main Camera", typeof(Camera), typeof(CameraController));
            // The "MainCamera" tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(4.62f, 12f, -16.31f);
            camera.transform.rotation = Quaternion.Euler(47f, 0f, 0f);
            Tables.Object("EventSystem", typeof(EventSystem));
            Aimers();
            BlackOut();
            TutorialGui();

            var manager = Tables.Add<TutorialManager>("TutorialManager");
            manager.tutorialArrowGUI = Ui("TutorialArrowGUI", typeof(Canvas)).gameObject;
            manager.tutorialArrow = Ui("TutorialArrowGUI/Arrow", typeof(Image));
            manager.moveToObjective = Checkpoint("MoveToObjective");
            manager.moveToObjective2 = Checkpoint("MoveToObjective2");
            manager.moveToObjective3 = Checkpoint("MoveToObjective3");
            manager.targetDummy = Target("TargetDummy", Vector3.zero);
            manager.targetSlowLoris = Target("TargetSlowLoris", new Vector3(4f, 0f, 6.5f), typeof(SlowLorisMovement));
            Tables.Object("TargetSlowLoris/_MageAnimator", typeof(Animator));
            // This matches RendererPath("SlowLoris"), "slowloris/slow_loris", under the animator.
            Tables.Object("TargetSlowLoris/_MageAnimator/slowloris/slow_loris", typeof(SkinnedMeshRenderer));
            manager.powerupBox = PowerupBox();
            // This runs last so that every object built above exists when the names are wired.
            Tables.WireByName();
        }

        private static GameObject Checkpoint(string name)
        {
            GameObject checkpoint = Tables.Object(name, typeof(MoveToObjective));
            checkpoint.layer = IgnoreRaycast;
            var trigger = checkpoint.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            // The trigger is a sphere of diameter 1.5 around the checkpoint's origin.
            trigger.radius = 0.75f;
            // Checkpoints start hidden, and everything is set before the object is switched off.
            checkpoint.SetActive(false);
            return checkpoint;
        }

        private static GameObject Target(string name, Vector3 position, params Type[] more)
        {
            GameObject target = Tables.Object(name, typeof(TargetDummyObjective));
            foreach (Type type in more)
            {
                target.AddComponent(type);
            }

            target.tag = "Tutorial";
            target.transform.position = position;
            // With the default height 2, the capsule spans y 0 to 2 instead of sinking half below
            // the ground.
            target.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            target.SetActive(false);
            return target;
        }

        private static GameObject PowerupBox()
        {
            ArenaScenes.AnimateBoxes();
            var powerups = Tables.Add<PowerupManager>("PowerupManager");
            GameObject box = Tables.Object("PowerupManager/PowerupBox", typeof(Powerup), typeof(Animator));
            box.layer = IgnoreRaycast;
            box.AddComponent<SphereCollider>().isTrigger = true;
            Powerup powerup = box.GetComponent<Powerup>();
            powerup.box = Tables.Object("PowerupManager/PowerupBox/Box").transform;
            Tables.Object("PowerupManager/PowerupBox/Box/RenderCube", typeof(MeshRenderer));
            powerup.shadow = Tables.Object("PowerupManager/PowerupBox/Shadow", typeof(SpriteRenderer)).transform;
            powerups._powerupGameObjects = new[] { box };
            return box;
        }

        private static void Aimers()
        {
            Tables.Object("AimerGUI", typeof(AimerGUI));
            Ui("AimerGUI/Canvas", typeof(Canvas));
            foreach (string part in new[] { "ConeAimer/ConeFill", "ConeAimer/ConeOutlineLeft", "ConeAimer/ConeOutlineRight",
                "ConeAimer/ConeOutlineArc", "CircleAimer/CircleFill", "CircleAimer/CircleOutline", "MovementIndicator/Arrow" })
            {
                Ui("AimerGUI/Canvas/" + part, typeof(Image));
            }

            // The indicator is switched off only after its Arrow child has been made.
            Tables.Object("AimerGUI/Canvas/MovementIndicator").SetActive(false);
        }

        private static void BlackOut()
        {
            var blackOut = Tables.Add<BlackOutEffectGUI>("BlackOutEffectGUI");
            Ui("BlackOutEffectGUI/Canvas", typeof(Canvas));
            blackOut.flashImage = Ui("BlackOutEffectGUI/Canvas/FlashImage", typeof(RawImage)).gameObject;
            blackOut.flashImage.SetActive(false);
            blackOut.enabled = false;
        }

        private static void TutorialGui()
        {
            var gui = Tables.Add<TutorialGUI>("TutorialGUI");
            RectTransform canvas = Ui("TutorialGUI/Canvas", typeof(Canvas));
            // Only the width sets the scale. A 1280-wide screen gives 0.667, so (-700,-300) lands
            // 467 px left and 200 px below the centre. On screens that are not 16:9, heights scale
            // by width too.
            float scale = Screen.width / 1920f;
            canvas.GetComponent<Canvas>().scaleFactor = scale;
            // The canvas is centred on the screen, so the control positions count from the
            // screen's centre.
            canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            canvas.localScale = new Vector3(scale, scale, 1f);

            Control("Movement", new Vector2(-700f, -300f), false);
            Control("Aiming", new Vector2(700f, -300f), true);
            Control("Ability01", new Vector2(780f, -40f), true);
            Control("Ability02", new Vector2(820f, 250f), false);
            // Ability02 has no locked cover.
            foreach (string locked in new[] { "MovementLOCKED", "AimingLOCKED", "Ability01LOCKED" })
            {
                Ui(Gui + "Controls/" + locked, typeof(Image)).gameObject.SetActive(false);
            }

            Panel("StartPanel", "Welcome to Fur Fight! Let's learn the basics.");
            Panel("MovementPanel", "Drag on the left side of the screen to move.");
            Line("MovementPanel/TextBox/TextCheckpoint", "Walk to the checkpoint the arrow points at.");
            Panel("BasicAbilityPanel", "Drag on the right side of the screen to aim your attack at the dummy, then let go.");
            Line("BasicAbilityPanel/TextBox/TextAgain", "Missed! Aim at the dummy and try again.");
            Panel("SecondCheckpointPanel", "Well done! Now walk to the next checkpoint.");
            Panel("SpecialAbilityPanel", "Drag the special ability button to aim at the dummy, then let go.");
            Line("SpecialAbilityPanel/TextBox/TextAgain", "Missed! Aim your special ability at the dummy and try again.");
            Panel("PowerupPickupPanel", "Pick up the powerup box.");
            Panel("PowerupPanel", "Tap the powerup button to use your powerup on the dummy.");
            Panel("LastCheckpointPanel", "Walk to the last checkpoint.");
            Panel("BeatSlowLorisPanel", "Beat the Slow Loris!");
            Panel("EndPanel", "Tutorial complete: you are a Fur Fighter!");
            Panel("DontTapBasic", "Don't just tap: drag to aim your attack.");
            Panel("DontTapSpecial", "Don't just tap: drag to aim your special ability.");
            foreach (string pointer in new[] { "Pointer", "PointerBasicAttack", "PointerSpecialAttack", "PointerPowerup" })
            {
                Ui(Gui + pointer, typeof(Animator));
                Ui(Gui + pointer + "/Hand", typeof(Image));
            }

            Button("Quit/QuitButton", gui, "ShowQuitGamePanel");
            Line("Quit/QuitPanel/Text", "Leave the tutorial?");
            Button("Quit/QuitPanel/YesButton", gui, "QuitGame");
            Button("Quit/QuitPanel/NoButton", gui, "HideQuitGamePanel");
            Ui(Gui + "Quit/QuitPanel").gameObject.SetActive(false);
        }

        private static void Control(string name, Vector2 position, bool arrow)
        {
            Ui(Gui + "Controls/" + name, typeof(Animator)).anchoredPosition = position;
            Ui(Gui + "Controls/" + name + "/Stick", typeof(Image)).sizeDelta = new Vector2(200f, 200f);
            if (arrow)
            {
                Ui(Gui + "Controls/" + name + "/DirectionArrow", typeof(Image));
            }
        }

        private static void Panel(string name, string text)
        {
            RectTransform box = Ui(Gui + name + "/TextBox", typeof(Image), typeof(Fade));
            // The Fade acts on the text box it sits on.
            box.GetComponent<Fade>().affectedObject = box;
            Line(name + "/TextBox/Text", text);
            // The panel root is hidden last. Its text stays active, so it shows whenever the panel
            // is shown.
            Ui(Gui + name).gameObject.SetActive(false);
        }

        private static void Line(string path, string text)
        {
            RectTransform line = Ui(Gui + path, typeof(Text));
            line.GetComponent<Text>().text = text;
            // Only lines ending in "/Text" start visible. Extra lines such as TextCheckpoint and
            // TextAgain start hidden.
            line.gameObject.SetActive(path.EndsWith("/Text"));
        }

        private static void Button(string path, Component target, string method)
        {
            UiCall.Add(Ui(Gui + path, typeof(Image), typeof(Button)).gameObject, target, method);
        }

        private static RectTransform Ui(string path, params Type[] components)
        {
            GameObject node = null;
            string prefix = null;
            foreach (string name in path.Split('/'))
            {
                prefix = prefix == null ? name : prefix + "/" + name;
                node = Tables.Object(prefix);
                // Every level of the path gets a RectTransform, so parents made earlier as plain
                // objects are converted as well.
                if (!(node.transform is RectTransform))
                {
                    node.AddComponent<RectTransform>();
                }
            }

            // Components go only on the last node of the path and, as in Part, are added again on
            // each call.
            foreach (Type type in components)
            {
                node.AddComponent(type);
            }

            return (RectTransform)node.transform;
        }
    }
}
