/*
 * Builds one of two arena scenes in code: Canyon and JungleRiver each pass spawn points, powerup
 * box positions, pillars, low walls and a river flag to one shared builder. The builder works in a
 * fixed order: it hooks the Animator trigger first, then adds the camera, event system, character
 * factory, GUI, aimers and flash overlay. Spawn points and GameManager follow, then the boxes with
 * their manager, then walls and the optional river, and name-based wiring runs last. The only
 * state kept between builds is the hooked flag, which keeps the trigger handler subscribed once.
 */
using System.Collections.Generic;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Managers;
using FurFight.GUI;
using FurFight.GUI.Viewers;
using FurFight.GUI.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The two arenas, Canyon and JungleRiver: camera, GameGUI with its viewers (each shows and hides a
    /// "Panel" child; the pre-round window starts shown), aimers, CharacterFactory (the menu's items,
    /// weapons with a mesh, and the plain Helmet001-008 and Weapon003-004 bots are given), GameManager
    /// with its scene PhotonView, spawn points and the room's other clients (RemoteClients), PowerupManager
    /// with its boxes (Ignore Raycast layer, so shots pass them), walls (layer 0, HighWall or LowWall) and
    /// JungleRiver's river. The canvas maps the game's 1920x1080 layout onto the 1280x720 screen, so the
    /// sticks' world positions are the screen pixels PlayerInput expects; the GUI comes before GameManager
    /// so that GameGUI listens for RoundStarted before GameManager.Start raises it. A box's spawn clip is
    /// played by a timer that then calls its events (EnableCollider, SetIdle).
    /// </summary>
    internal static class ArenaScenes
    {
        /// <summary>
        /// Length of a box's spawn clip in seconds; the posted callback runs this long after the
        /// "spawn" trigger.
        /// </summary>
        private const float SpawnClip = 1f;
        /// <summary>
        /// Static, so it stays set across every later scene build in the process.
        /// </summary>
        private static bool hooked;

        /// <summary>
        /// Canyon has four corner spawns at x ±8, z ±6, four boxes on the centre cross, two
        /// pillars, and two low walls near the north and south edges. It has no river.
        /// </summary>
        internal static void Canyon()
        {
            Build(new[] { new Vector3(-8f, 0f, -6f), new Vector3(8f, 0f, 6f), new Vector3(-8f, 0f, 6f), new Vector3(8f, 0f, -6f) },
                new[] { new Vector3(0f, 0f, 3f), new Vector3(0f, 0f, -3f), new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f) },
                new[] { new Vector3(-4f, 1f, -1f), new Vector3(4f, 1f, 1f) },
                new[] { new Vector3(0f, 0.5f, 6f), new Vector3(0f, 0.5f, -6f) }, false);
        }

        /// <summary>
        /// JungleRiver moves the spawns out to x ±9, z ±7, has one central pillar and four low
        /// walls, and adds the river.
        /// </summary>
        internal static void JungleRiver()
        {
            Build(new[] { new Vector3(-9f, 0f, -7f), new Vector3(9f, 0f, 7f), new Vector3(-9f, 0f, 7f), new Vector3(9f, 0f, -7f) },
                new[] { new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, -5f) },
                new[] { new Vector3(0f, 1f, 0f) },
                new[] { new Vector3(-6f, 0.5f, 0f), new Vector3(6f, 0.5f, 0f), new Vector3(0f, 0.5f, 2.5f), new Vector3(0f, 0.5f, -2.5f) }, true);
        }

        /// <summary>
        /// Each array may have any length, and its entries are numbered from 1 in the object names,
        /// so spawns[2] becomes SpawnPositions/SpawnPosition3.
        /// </summary>
        private static void Build(Vector3[] spawns, Vector3[] boxes, Vector3[] pillars, Vector3[] lowWalls, bool river)
        {
            // Hooking comes first so the handler already exists when any box built below gets its
            // "spawn" trigger; repeated builds leave a single subscription.
            AnimateBoxes();
            GameObject view = Tables.Object("Main Camera", typeof(Camera), typeof(CameraController));
            view.tag = "MainCamera";
            // From 12 units up, a 47-degree pitch meets the ground about 12 / tan 47° ≈ 11.2 units
            // ahead, so the camera at z = -11 looks near the arena's origin.
            view.transform.position = new Vector3(0f, 12f, -11f);
            view.transform.rotation = Quaternion.Euler(47f, 0f, 0f);
            Tables.Object("EventSystem", typeof(EventSystem));
            // The factory is filled before the GUI and GameManager exist.
            Factory(Tables.Add<CharacterFactory>("CharacterFactory"));
            Gui();
            Aimers();
            // The flash overlay's image is a child carrying RectTransform and RawImage, stored in
            // the overlay's flashImage field.
            Tables.Set(Tables.Add<FlashEffectGUI>("FlashEffectGUI"), "flashImage", Tables.Object("FlashEffectGUI/flashImage", typeof(RectTransform), typeof(RawImage)));

            // Spawn points are created before GameManager, so both arrays below already hold them.
            var spawnPoints = new List<GameObject>();
            for (int i = 0; i < spawns.Length; i++)
            {
                GameObject point = Tables.Object("SpawnPositions/SpawnPosition" + (i + 1));
                point.transform.localPosition = spawns[i];
                spawnPoints.Add(point);
            }

            GameObject game = Tables.Object("GameManager", typeof(PhotonView), typeof(GameManager), typeof(RemoteClients));
            // Each ToArray call makes a new array, so GameManager and RemoteClients hold separate
            // arrays with the same spawn objects.
            Tables.Set(game.GetComponent<GameManager>(), "spawnPositions", spawnPoints.ToArray());
            game.GetComponent<RemoteClients>().spawnPositions = spawnPoints.ToArray();
            var manager = Tables.Object("PowerupManager", typeof(PhotonView), typeof(PowerupManager)).GetComponent<PowerupManager>();
            var shown = new List<GameObject>();
            for (int i = 0; i < boxes.Length; i++)
            {
                shown.Add(Box("PowerupManager/Powerup" + (i + 1), boxes[i]));
            }

            // Array order follows the boxes argument: Powerup1 is boxes[0].
            manager._powerupGameObjects = shown.ToArray();
            Walls(pillars, lowWalls);
            if (river)
            {
                // The x scale of 26 matches the distance between the east and west walls at x ±13,
                // so the river crosses the whole arena; its depth in z is 2.
                Tables.Object("Level/River", typeof(MeshFilter), typeof(MeshRenderer), typeof(Water)).transform.localScale = new Vector3(26f, 1f, 2f);
            }

            // Runs last so that every object it looks up by name already exists.
            Tables.WireByName();
        }

        /// <summary>
        /// The trigger sphere has radius 0.8 and is centred 0.5 above the box's origin, so a
        /// character touches the box on overlap without being stopped by it.
        /// </summary>
        private static GameObject Box(string path, Vector3 position)
        {
            GameObject box = Tables.Object(path, typeof(SphereCollider), typeof(Animator), typeof(Powerup));
            box.tag = "Powerup";
            box.layer = 2;
            box.transform.localPosition = position;
            var trigger = box.GetComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0f, 0.5f, 0f);
            trigger.radius = 0.8f;
            var powerup = box.GetComponent<Powerup>();
            // powerup.box is the Box child carrying the render cube, and the shadow is a sibling.
            // Box and shadow are separate transforms under the powerup.
            powerup.box = Tables.Object(path + "/Box").transform;
            Tables.Object(path + "/Box/RenderCube", typeof(MeshFilter), typeof(MeshRenderer));
            powerup.shadow = Tables.Object(path + "/Shadow", typeof(SpriteRenderer)).transform;
            return box;
        }

        /// <summary>
        /// The outer walls sit at z ±11 and x ±13. North and south are 26 long in x, east and west
        /// 22 long in z, so together they close a 26 by 22 rectangle.
        /// </summary>
        private static void Walls(Vector3[] pillars, Vector3[] lowWalls)
        {
            Wall("Level/NorthWall", "HighWall", new Vector3(0f, 1f, 11f), new Vector3(26f, 2f, 1f));
            Wall("Level/SouthWall", "HighWall", new Vector3(0f, 1f, -11f), new Vector3(26f, 2f, 1f));
            Wall("Level/EastWall", "HighWall", new Vector3(13f, 1f, 0f), new Vector3(1f, 2f, 22f));
            Wall("Level/WestWall", "HighWall", new Vector3(-13f, 1f, 0f), new Vector3(1f, 2f, 22f));
            for (int i = 0; i < pillars.Length; i++)
            {
                // Pillars are tagged HighWall like the outer walls, at 1.5 by 2 by 1.5.
                Wall("Level/Pillar" + (i + 1), "HighWall", pillars[i], new Vector3(1.5f, 2f, 1.5f));
            }

            for (int i = 0; i < lowWalls.Length; i++)
            {
                // Low walls are half the wall height (1) and 0.5 thick, tagged LowWall.
                Wall("Level/LowWall" + (i + 1), "LowWall", lowWalls[i], new Vector3(3f, 1f, 0.5f));
            }
        }

        private static void Wall(string path, string tag, Vector3 center, Vector3 size)
        {
            // The collider keeps its default zero centre, so center becomes the midpoint of the
            // wall and size its full extent.
            GameObject wall = Tables.Object(path, typeof(BoxCollider), typeof(MeshRenderer));
            wall.tag = tag;
            wall.transform.localPosition = center;
            wall.GetComponent<BoxCollider>().size = size;
        }

        /// <summary>
        /// The menu's items come first, then meshes for those weapons, then the bot items, which
        /// load their own meshes as they are created.
        /// </summary>
        private static void Factory(CharacterFactory factory)
        {
            MenuPrefabs.FillFactory(factory);
            foreach (CharacterFactory.WeaponStruct weapon in factory.weapons)
            {
                // The path is Weapons/ plus the storeID, e.g. a storeID of "Lemur-Weapon001" loads
                // "Weapons/Lemur-Weapon001". Resources.Load returns null when nothing is at the
                // path.
                weapon.weaponObject = Resources.Load<GameObject>(CharacterPrefabs.Weapons + weapon.storeID);
            }

            BotPrefabs.AddBotItems(factory);
        }

        private static void Gui()
        {
            // Worked mapping: scale 2/3 turns 1920 by 1080 into 1280 by 720. A layout point (x, y)
            // lands at world (640 + 2x/3, 360 + 2y/3), so the layout centre is the screen centre.
            GameObject canvas = Tables.Object("Canvas", typeof(Canvas));
            canvas.transform.position = new Vector3(640f, 360f, 0f);
            canvas.transform.localScale = new Vector3(2f / 3f, 2f / 3f, 1f);
            var gui = Tables.Add<GameGUI>("Canvas/GameGUI");
            // Clicking calls GameGUI's OnQuitButtonClicked.
            Button("Canvas/GameGUI/quitButton", gui, "OnQuitButtonClicked");

            // Combat log, scoreboard, joysticks and ping all sit under RoundGUI's Panel, so hiding
            // that panel hides all four.
            const string r = "Canvas/GameGUI/RoundGUI/Panel/";
            Viewer<RoundGUI>("Canvas/GameGUI/RoundGUI");
            CombatLog(Viewer<CombatLogsViewer>(r + "CombatLogsViewer"), r + "CombatLogsViewer/Panel/");
            Scoreboard(Viewer<ScoreboardViewer>(r + "ScoreboardViewer"), r + "ScoreboardViewer/Panel/");
            Joysticks(Viewer<VirtualJoystickViewer>(r + "VirtualJoystickViewer"), r + "VirtualJoystickViewer/Panel/");
            Tables.Set(Viewer<PingViewer>(r + "PingViewer"), "pingText", Tables.Add<Text>(r + "PingViewer/Panel/pingText"));

            const string p = "Canvas/GameGUI/PreroundWindow";
            var preround = Viewer<PreroundWindow>(p);
            // Unlike every other viewer here, this one is not hidden when it wakes.
            Tables.Set(preround, "hideOnAwake", false);
            var portraits = new List<PlayerViewer>();
            // Portrait slots player1 to player4 go into the list in that order.
            for (int i = 1; i <= 4; i++)
            {
                var portrait = Tables.Add<PlayerViewer>(p + "/Panel/player" + i);
                Tables.Set(portrait, "playerIcon", Tables.Add<Image>(p + "/Panel/player" + i + "/playerIcon"));
                portraits.Add(portrait);
            }

            Tables.Set(preround, "playersViewers", portraits);
            // Timer and countdown sit directly under GameGUI rather than inside RoundGUI's panel,
            // so they show and hide on their own.
            Tables.Set(Viewer<TimerViewer>("Canvas/GameGUI/TimerViewer"), "timeText", Tables.Add<Text>("Canvas/GameGUI/TimerViewer/Panel/timeText"));
            Tables.Set(Viewer<CountdownViewer>("Canvas/GameGUI/CountdownViewer"), "countdownText", Tables.Add<Text>("Canvas/GameGUI/CountdownViewer/Panel/countdownText"));

            const string q = "Canvas/GameGUI/QuitRoundViewer";
            var quit = Viewer<QuitRoundViewer>(q);
            Tables.Add<Text>(q + "/Panel/questionText").text = "Leave the round?";
            // Both answer buttons call methods on the QuitRoundViewer itself.
            Button(q + "/Panel/acceptButton", quit, "OnAcceptButtonClicked");
            Button(q + "/Panel/denyButton", quit, "OnDenyButtonClicked");
        }

        /// <summary>
        /// Gives each viewer its "Panel" child as objectsToHide; callers then build the viewer's
        /// contents under path + "/Panel/".
        /// </summary>
        private static T Viewer<T>(string path) where T : Component
        {
            T viewer = Tables.Add<T>(path);
            Tables.Set(viewer, "objectsToHide", Tables.Object(path + "/Panel"));
            return viewer;
        }

        private static void CombatLog(CombatLogsViewer logs, string c)
        {
            // Four log lines, each hiding its own "shown" child rather than a Panel; its two name
            // texts and icon live under that child.
            var lines = new List<CombatLogLineViewer>();
            for (int i = 1; i <= 4; i++)
            {
                string l = c + "line" + i;
                var line = Tables.Add<CombatLogLineViewer>(l);
                // objectsToHide is assigned directly here, while the line's other fields go
                // through Tables.Set by name.
                line.objectsToHide = Tables.Object(l + "/shown");
                Tables.Set(line, "firstPlayerNameText", Tables.Add<Text>(l + "/shown/firstPlayerNameText"));
                Tables.Set(line, "icon", Tables.Add<Image>(l + "/shown/icon"));
                Tables.Set(line, "secondPlayerNameText", Tables.Add<Text>(l + "/shown/secondPlayerNameText"));
                lines.Add(line);
            }

            Tables.Set(logs, "logLinesViewers", lines);
        }

        private static void Scoreboard(ScoreboardViewer board, string s)
        {
            // The team order fixes the horizontal place: x = 225 - 150 * i gives blue 225, red 75,
            // yellow -75 and green -225, all at height 480 in layout units.
            string[] teams = { "blue", "red", "yellow", "green" };
            for (int i = 0; i < teams.Length; i++)
            {
                GameObject score = Tables.Object(s + teams[i] + "TeamScore", typeof(RectTransform), typeof(Text), typeof(Animator));
                score.transform.localPosition = new Vector3(225f - 150f * i, 480f, 0f);
                score.GetComponent<Text>().text = "0";
                // Both the score and its flash child start at "0".
                Tables.Add<Text>(s + teams[i] + "TeamScore/flash").text = "0";
                // The field name comes from the team, e.g. "blueTeamScore".
                Tables.Set(board, teams[i] + "TeamScore", (RectTransform)score.transform);
            }
        }

        /// <summary>
        /// Layout coordinates put movement at bottom left (-700, -340) and aiming at bottom right
        /// (700, -340). The two ability sticks sit higher on the right, at sizes 200, 200, 160 and
        /// 120.
        /// </summary>
        private static void Joysticks(VirtualJoystickViewer sticks, string j)
        {
            Tables.Set(sticks, "folowDistance", 100f);
            Stick(sticks, j, "movement", new Vector2(-700f, -340f), 200f, false);
            Stick(sticks, j, "aiming", new Vector2(700f, -340f), 200f, true);
            Stick(sticks, j, "ability01", new Vector2(480f, -120f), 160f, true);
            Stick(sticks, j, "ability02", new Vector2(760f, 200f), 120f, false);
        }

        private static void Stick(VirtualJoystickViewer sticks, string j, string name, Vector2 position, float size, bool arrow)
        {
            GameObject container = Tables.Object(j + name, typeof(RectTransform));
            // Traced through the canvas, and assuming the objects in between keep default
            // transforms, movement at (-700, -340) lands at about (173.3, 133.3) screen pixels.
            container.transform.localPosition = position;
            GameObject stick = Tables.Object(j + name + "/" + name + "Stick", typeof(RectTransform), typeof(Image));
            ((RectTransform)stick.transform).sizeDelta = new Vector2(size, size);
            // Fields are found by name: "movement" and "movementStick", "ability01" and
            // "ability01Stick", and so on.
            Tables.Set(sticks, name, (RectTransform)container.transform);
            Tables.Set(sticks, name + "Stick", (RectTransform)stick.transform);
            if (arrow)
            {
                // Only aiming and ability01 pass arrow = true. The field names come out as
                // "aimingDirectionArrow" and "ability01directionArrow".
                string field = name == "aiming" ? "aimingDirectionArrow" : name + "directionArrow";
                Tables.Set(sticks, field, (RectTransform)Tables.Object(j + name + "/" + field, typeof(RectTransform), typeof(Image)).transform);
            }
        }

        /// <summary>
        /// Three aimer groups under their own canvas; each image part is a child of its group.
        /// </summary>
        private static void Aimers()
        {
            Tables.Object("AimerGUI", typeof(AimerGUI));
            Tables.Object("AimerGUI/Canvas", typeof(Canvas));
            const string a = "AimerGUI/Canvas/";
            foreach (string aimer in new[] { "ConeAimer", "CircleAimer", "MovementIndicator" })
            {
                Tables.Object(a + aimer, typeof(RectTransform));
            }

            foreach (string part in new[] { "ConeAimer/ConeFill", "ConeAimer/ConeOutlineLeft", "ConeAimer/ConeOutlineRight", "ConeAimer/ConeOutlineArc", "CircleAimer/CircleFill", "CircleAimer/CircleOutline", "MovementIndicator/Arrow" })
            {
                Tables.Object(a + part, typeof(RectTransform), typeof(Image));
            }

            // Looked up by its path again after its Arrow exists and switched off, so the arrow
            // starts hidden with it.
            Tables.Object(a + "MovementIndicator").SetActive(false);
        }

        /// <summary>
        /// Adds a Button at path whose persistent click listener calls the named method on target.
        /// </summary>
        private static void Button(string path, Component target, string method)
        {
            Tables.Add<Button>(path).onClick.AddPersistentListener(target, method);
        }

        /// <summary>
        /// The box's spawn clip ends with the calls its animation events make; the Animator stand-in
        /// plays no clips, so they are made when the clip would end.
        /// </summary>
        internal static void AnimateBoxes()
        {
            // Without this guard, each scene build would add another handler, and a box's collider
            // and idle calls would run once per subscription.
            if (!hooked)
            {
                hooked = true;
                Animator.TriggerSet += OnAnimatorTrigger;
            }
        }

        private static void OnAnimatorTrigger(Animator animator, string trigger)
        {
            // Only a "spawn" trigger on an object with a Powerup goes on; every other trigger
            // returns here.
            Powerup box = trigger == "spawn" ? animator.GetComponent<Powerup>() : null;
            if (box == null)
            {
                return;
            }

            // Unity's null check inside the callback is true for a box destroyed during the delay.
            // A box inactive in the hierarchy by then is skipped too.
            Engine.Post(() =>
            {
                if (box != null && box.gameObject.activeInHierarchy)
                {
                    // The collider is switched on before the box goes idle.
                    box.EnableCollider();
                    box.SetIdle();
                }
            }, SpawnClip);
        }
    }
}
