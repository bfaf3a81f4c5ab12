// The Main scene's prefabs, as the project's prefab assets would hold them: kept under one inactive holder
// so they never wake. Fighters (the scene's player uses the same hierarchy), orbs, maps, skins and shop items,
// the shop page and its pagination toggle, fly items and effects.
using UnityEngine;
using UnityEngine.UI;
using static Example.B;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>
        /// Parent of every prefab built here. The Fighter/Bot, Map, item, page and toggle builders
        /// put their objects under it, so BuildPrefabs must run before them. Until then holder is
        /// null, and Go and Ui would leave those objects at the scene root.
        /// </summary>
        static Transform holder;
        /// <summary>
        /// Every OrbsDispenser set up by Fighter and Map points at this Orb, so it has to exist
        /// before those builders run.
        /// </summary>
        static Orb orbPrefab;
        static GameObject segmentPrefab, stunPrefab, hitPrefab, flyCoinPrefab;

        static void BuildPrefabs()
        {
            holder = Go("Prefabs").transform;
            // The holder is switched off before any child is created, so each component added
            // below it starts out inactive in the hierarchy.
            holder.gameObject.SetActive(false);
            var orb = Go("Orb", holder);
            orbPrefab = orb.Add<Orb>();
            orbPrefab.Speed = 10;
            orbPrefab.Acceleration = 1;
            orbPrefab.View = Go("View", orb.transform);
            segmentPrefab = Go("BondSegment", holder);
            // The stun effect sits 1.5 units above the local origin it is spawned from.
            stunPrefab = Go("StunEffect", holder, 0, 1.5f, 0);
            hitPrefab = Go("HitEffect", holder);
            // The fly coin is a 60x60 UI image, not a world object.
            flyCoinPrefab = Img("FlyCoin", holder, 60, 60).gameObject;
        }

        /// <summary>The fighter hierarchy Player.cs drives: root (Player, OrbsCollector, OrbsDispenser) /
        /// RotationParent / Character + Club, the name tag, the bond, the radial orbs bar.</summary>
        static Player Fighter(string name, Transform parent, float speed, float hand)
        {
            var root = Go(name, parent);
            var p = root.Add<Player>();
            var oc = root.Add<OrbsCollector>();
            // Three thresholds here, while each Level array from Grow holds four entries, one more
            // than the thresholds.
            oc.LevelUps = new[] { 3, 5, 8 };
            var od = root.Add<OrbsDispenser>();
            od.OrbPrefab = orbPrefab;
            od.OrbsNumber = 3;
            od.OrbsInterval = 0.15f;
            p.OrbsCollector = oc;
            p.OrbsDispenser = od;
            // Speed scales the whole row: with speed 1 the values are 4, 4.5, 5, 5.5; with speed
            // 1.2 they are 4.8, 5.4, 6, 6.6.
            p.LevelSpeed = Grow(4, 0.5f, speed);
            p.LevelJointLinearLimit = Grow(1, 0.2f);
            p.LevelCharacterScale = Grow(1, 0.2f);
            p.LevelClubScale = Grow(1, 0.25f);
            p.LevelCameraScale = Grow(1, 0.15f);
            // Hand scales the force row the same way: hand 1 gives 300, 350, 400, 450.
            p.LevelHandForce = Grow(300, 50, hand);
            p.GrowAnimationCurve = Ease();
            p.GrowAnimationDuration = 0.5f;
            p.StunEffectPrefab = stunPrefab;
            p.HitEffectPrefab = hitPrefab;
            p.RotationParent = Go("RotationParent", root.transform).transform;

            // At y 0.5, the capsule below (radius 0.5, height 1) spans local y 0 to 1 of
            // RotationParent, so the character rests on the root's ground level.
            var ch = Go("Character", p.RotationParent, 0, 0.5f, 0);
            p.Character = ch.Add<Rigidbody>();
            // With the host's hit impulse of 20, a struck fighter slides about 5 units before it slows below its speed
            // and recovers: out from near the edge, back in play from near the centre.
            p.Character.drag = 2.5f;
            // With X and Z rotation frozen, the body can only turn about Y and stays upright when
            // hit.
            p.Character.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            var cap = ch.Add<CapsuleCollider>();
            cap.radius = 0.5f;
            cap.height = 1;
            // The joint is made now, but its connectedBody can only be set once the club's
            // Rigidbody exists, further down.
            var joint = ch.Add<ConfigurableJoint>();
            p.CharacterRolling = ch.Add<Rolling>();
            var cp = ch.Add<CharacterPhysics>();
            cp.ParentPlayer = p;
            cp.HitThreshold = 2;
            cp.SkinContainer = Go("SkinContainer", ch.transform).transform;
            Go("Trail", ch.transform).Add<TrailRenderer>().time = 0.3f;
            p.DirectionClip = Go("DirectionClip", ch.transform, 0, -0.45f, 0);

            // The club sits 1.2 units along X from the character, at the same height, and both
            // turn together under RotationParent.
            var club = Go("Club", p.RotationParent, 1.2f, 0.5f, 0);
            p.Club = club.Add<Rigidbody>();
            // Being kinematic, the club is not moved by forces or collisions; its mass only
            // matters to what it is jointed or collides with.
            p.Club.isKinematic = true;
            p.Club.mass = 0.5f;
            club.Add<CapsuleCollider>();
            club.Add<ClubPhysics>().AttachPoint = Go("AttachPoint", club.transform).transform;
            club.Add<DestructorEnvironment>();
            p.Hand = club.Add<CharacterHand>();
            // This closes the link between the character's ConfigurableJoint and the club body
            // created just above.
            joint.connectedBody = p.Club;

            // The tag sits two units above the root, and FollowTo ties it to the character
            // transform, which moves on its own.
            var tag = Go("NameTag", root.transform, 0, 2, 0);
            p.Name = tag.Add<PlayerName>();
            p.Name.ParentPlayer = p;
            p.Name.FollowTo = ch.transform;
            p.Name.Text = tag.Add<TMPro.TextMeshPro>();
            tag.Add<FacedTo>();

            // The bond runs from character to club and is drawn with three copies of the shared
            // segment prefab.
            var bond = Go("Bond", root.transform).Add<PlayerBond>();
            bond.From = ch.transform;
            bond.To = club.transform;
            bond.SegmentPrefab = segmentPrefab;
            bond.SegmentNumber = 3;

            // The radial bar is a 2x2 UI object under the fighter root, not on a canvas. The next
            // line lifts it 0.05 above the ground so it shows above the floor.
            var radial = Ui("OrbsRadialBar", root.transform, 2, 2);
            radial.transform.localPosition = new Vector3(0, 0.05f, 0);
            var rb = radial.Add<OrbsRadialBar>();
            rb.FollowTo = p;
            rb.Target = oc;
            rb.CircleImage = Img("Circle", radial.transform, 2, 2);
            return p;
        }

        static Player Bot(string name, float speed, float hand)
        {
            // Bots are built under the inactive holder like other prefabs. p.Add goes through the
            // Component overload, so BotBehaviour lands on the fighter root.
            var p = Fighter(name, holder, speed, hand);
            var bot = p.Add<BotBehaviour>();
            bot.CurrentTargetMode = BotBehaviour.TargetMode.MovingTo;
            bot.MoveFromDistance = 2;
            bot.MoveToDistance = 5;
            return p;
        }

        /// <summary>A map: ArenaShape points (a regular polygon of radius r on XZ), spawn points for the player
        /// and enough for 4 bots, and destructible props under a MovableChildren parent.</summary>
        static GameObject Map(string name, int sides, float r)
        {
            var m = Go(name, holder);
            var arena = Go("ArenaShape", m.transform);
            arena.Add<ArenaShape>();
            for (int i = 0; i < sides; i++)
            {
                // The half-step offset rotates the polygon. With 4 sides the angles are 45°, 135°,
                // 225°, 315°, so point 0 is at (0.707r, 0, 0.707r) and the edges run along the
                // axes. The points come out in angle order, which gives ArenaShape a simple
                // outline.
                float a = (i + 0.5f) * 2 * Mathf.PI / sides;
                Go("Point" + i, arena.transform, r * Mathf.Cos(a), 0, r * Mathf.Sin(a));
            }
            var spawns = Go("SpawnPoints", m.transform);
            for (int i = 0; i < 6; i++)
            {
                // Six spawns, one every 60°, on a ring of radius 4.5. X uses sin and Z uses cos,
                // so spawn 0 is at (0, 0, 4.5).
                float a = i * 60f;
                var sp = Go("Spawn" + i, spawns.transform, 4.5f * Mathf.Sin(a * Mathf.Deg2Rad), 0, 4.5f * Mathf.Cos(a * Mathf.Deg2Rad));
                // Adding 180 to the yaw turns each spawn's forward from pointing outward to
                // pointing at the map centre.
                sp.transform.rotation = Quaternion.Euler(0, a + 180, 0);
                // Spawn 0 is player-only, 1–2 are shared and 3–5 are bots-only. That gives the
                // player three usable points and bots five.
                sp.Add<SpawnPoint>().spawnType = i == 0 ? SpawnPoint.SpawnType.PlayerOnly
                    : i < 3 ? SpawnPoint.SpawnType.Common : SpawnPoint.SpawnType.BotsOnly;
            }
            var props = Go("Props", m.transform);
            props.Add<MovableChildren>();
            string[] kinds = { "Crate", "Barrel", "Crate" };
            for (int i = 0; i < 3; i++)
            {
                // Props go at 30°, 150° and 270° on a 2.2 ring, inside the spawn ring. Crate 0
                // lands at about (1.1, 0.5, 1.905).
                float a = (i * 120 + 30) * Mathf.Deg2Rad;
                var prop = Go(kinds[i], props.transform, 2.2f * Mathf.Sin(a), 0.5f, 2.2f * Mathf.Cos(a));
                prop.Add<CapsuleCollider>();
                var d = prop.Add<DestructibleEnvironment>();
                d.Parts = new Collider[3];
                for (int k = 0; k < 3; k++)
                {
                    // The three parts stack up the prop at y 0, 0.3 and 0.6 as trigger colliders.
                    d.Parts[k] = Go("Part" + k, prop.transform, 0, k * 0.3f, 0).Add<CapsuleCollider>();
                    d.Parts[k].isTrigger = true;
                }
                d.Orbs = prop.Add<OrbsDispenser>();
                d.Orbs.OrbPrefab = orbPrefab;
                d.Orbs.OrbsNumber = 2;
                d.Orbs.OrbsInterval = 0.2f;
            }
            return m;
        }

        static ShopItem Item(string id, ShopItem.ItemType type, GameObject prefab)
        {
            // A runtime ScriptableObject instance, not a saved asset. Its object name and its ID
            // are the same string.
            var it = ScriptableObject.CreateInstance<ShopItem>();
            it.name = id;
            it.ID = id;
            it.itemType = type;
            it.Prefab = prefab;
            it.Preview = Spr();
            return it;
        }

        static ShopItem CharItem(int i)
        {
            var g = Go("CharSkin" + i, holder);
            g.Add<CharacterSkin>();
            Go("Body", g.transform);
            // IDs follow "char_" plus the index, e.g. "char_2"; ClubItem uses "club_" the same
            // way.
            return Item("char_" + i, ShopItem.ItemType.CharacterSkin, g);
        }

        /// <summary>A club skin: ClubSkin, its body (Rigidbody + FixedJoint), capsule, trail; every fourth one
        /// carries a PlayerModificator.</summary>
        static ShopItem ClubItem(int i)
        {
            var g = Go("ClubSkin" + i, holder);
            g.Add<ClubSkin>().EmitSpeed = 1;
            g.Add<Rigidbody>().isKinematic = true;
            g.Add<FixedJoint>();
            var c = g.Add<CapsuleCollider>();
            // The radius cycles by index: 0.25, 0.27, 0.29, then repeats (i = 4 gives 0.27).
            c.radius = 0.25f + 0.02f * (i % 3);
            c.height = 2;
            // With height 2 and center y 1, the capsule spans local y 0 to 2; the trail sits near
            // its tip at 1.8.
            c.center = new Vector3(0, 1, 0);
            Go("Trail", g.transform, 0, 1.8f, 0).Add<TrailRenderer>().widthMultiplier = 0.5f;
            // Only indices 3, 7, 11 and so on get a PlayerModificator.
            if (i % 4 == 3)
            {
                var mod = g.Add<PlayerModificator>();
                mod.StartLevel = 1;
                mod.LevelUpScale = 1.5f;
            }
            return Item("club_" + i, ShopItem.ItemType.ClubSkin, g);
        }

        /// <summary>The shop page: 6 item slots and a header.</summary>
        static ShopPage Page()
        {
            var g = Ui("ShopPage", holder, 900, 1300);
            var page = g.Add<ShopPage>();
            // The header starts empty at y 580, just inside the page's half height of 650.
            page.Header = Txt("Header", g.transform, "", 0, 580);
            page.Items = new ShopItemButton[6];
            for (int i = 0; i < 6; i++)
            {
                // Two columns at x = -210 and 210 and three rows at y = 300, -120, -540; e.g. i =
                // 5 gives (210, -540). 380-wide buttons leave a 40 gap. With a null label, no Text
                // child is made.
                var b = Btn("Item" + i, g.transform, null, (i % 2) * 420 - 210, 300 - (i / 2) * 420, 380, 380);
                // The chained assignment stores the new button component in the array slot and in
                // it at once.
                var it = page.Items[i] = b.Add<ShopItemButton>();
                it.AvailableGraphics = Img("Available", b.transform, 380, 380).gameObject;
                it.SelectedGraphics = Img("Selected", b.transform, 380, 380).gameObject;
                it.PreviewImage = Img("PreviewImage", b.transform, 300, 300);
                it.NotBoughtPreviewColor = new Color(0.2f, 0.2f, 0.2f, 1);
            }
            return page;
        }

        static Toggle PageToggle()
        {
            // Built from Img rather than Tog, so it has a fixed 40x40 size, no label, and no
            // targetGraphic set.
            var t = Img("PageToggle", holder, 40, 40).Add<Toggle>();
            t.graphic = Img("Checkmark", t.transform, 30, 30);
            return t;
        }
    }
}
