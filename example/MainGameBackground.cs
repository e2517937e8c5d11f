// The MainGame scene's backdrop: BackgroundManager with its looping sprite layers (curtains, far
// crowd, barriers, windows), the crowd animation layers, the parallax movers, the drifting lights
// (BlurLightingSpriteControl), the air layer and the track canvas (BackgroundRayrace) with its
// own camera.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene's backdrop under one BackgroundManager and returns it with its private layer
/// fields filled by name through GameAssets.Set. Seven sprite-looping layers sit at fixed heights,
/// each with theatre and country sprite sets, and one animated crowd layer sits nearest the camera.
/// The far crowd gets both a sprite loop and an animated loop, with the animated one switched off.
/// Build then adds the light spawner, the air layer with its sky and shadow sprites, and the track
/// controller on the background canvas, which is tied to the given camera and holds paired theatre
/// and country art.
/// </summary>
public static class MainGameBackground
{
    public static BackgroundManager Build(Camera backgroundCamera, Transform backgroundCanvas)
    {
        // The manager is created with no parent, and every layer below hangs under its transform.
        BackgroundManager manager = SceneKit.Go<BackgroundManager>("BackgroundManager");
        Transform root = manager.transform;
        // SpriteLayer's arguments are the local height, the sprite count per theme and the
        // parallax factor. Only the curtains (0.3) and the static far crowd (0.5) get a mover. The
        // layers given 0 get none.
        Set(manager, "_curtainAboveLayer", SpriteLayer("CurtainAboveLayer", root, 6.2f, 3, 0.3f).transform);
        Set(manager, "_curtainBelowLayer", SpriteLayer("CurtainBelowLayer", root, -2.2f, 3, 0.3f).transform);
        Set(manager, "_farViewerStaticLayer", SpriteLayer("FarViewerStaticLayer", root, 4.8f, 2, 0.5f).transform);
        BackgroundLooping farViewer = SpriteLayer("FarViewerLayer", root, 4f, 2, 0f);
        Set(manager, "_farViewerLayer", farViewer.transform);
        Set(manager, "_farBarrierLayer", SpriteLayer("FarBarrierLayer", root, 3.2f, 2, 0f).transform);
        Set(manager, "_windowLayer", SpriteLayer("WindowLayer", root, 5.5f, 2, 0f).transform);
        Set(manager, "_nearBarrierLayer", SpriteLayer("NearBarrierLayer", root, -0.6f, 2, 0f).transform);
        // The near crowd is an animated layer at y -1.6, and its BackgroundPlayAnimation stays
        // enabled.
        Set(manager, "_nearViewerLayer", AnimLayer(SceneKit.Go("NearViewerLayer", root, new Vector3(0f, -1.6f, 0f)), "NearViewer").transform);

        // The far crowd has both a sprite loop and an animated loop; the quality level keeps one.
        AnimLayer(farViewer.gameObject, "FarViewer").enabled = false;
        // AnimLayer added this BackgroundPlayAnimation to the same object, so GetComponent finds
        // it. After this line, both it and the far BackgroundAnimLooping are disabled.
        farViewer.gameObject.GetComponent<BackgroundPlayAnimation>().enabled = false;

        BlurLightingSpriteControl lights = SceneKit.Go<BlurLightingSpriteControl>("BlurLighting", root);
        // The light is built without a parent and turned into a prefab. Its entry component
        // carries the light sprite, and the control tints the light with one of the three colours
        // below.
        GameObject blur = SceneKit.SpriteRenderer("BlurLight", null, 128, 128).gameObject;
        blur.AddComponent<BlurLightingSpriteEntry>().blurLightingSpritePrefab = SceneKit.Sprite("BlurLight", 128, 128);
        lights.blurLightingPrefab = SceneKit.Prefab(blur);
        lights.blurLightingColors = new[] { new Color(1f, 0.8f, 0.4f), new Color(0.5f, 0.7f, 1f), new Color(1f, 0.5f, 0.8f) };
        lights.numberBlurSpawnOneTime = 6;
        lights.maxTimeDelayShow = 3f;
        lights.speedFactor = 0.3f;
        manager.blurLightingSpriteScript = lights;

        BackgroundAirStatic air = SceneKit.Go("AirStatic", root, new Vector3(0f, 3f, 0f)).AddComponent<BackgroundAirStatic>();
        // Both air sprites are 100 by 1000 and are children of the AirStatic object at y 3.
        Set(air, "shadowBackground", SceneKit.SpriteRenderer("ShadowBackground", air.transform, 100, 1000).gameObject);
        Set(air, "skyBackground", SceneKit.SpriteRenderer("SkyBackground", air.transform, 100, 1000).gameObject);
        manager.airStaticController = air;

        // The track and backdrop images, drawn on a canvas by the background camera.
        BackgroundRayrace rayrace = SceneKit.Ui("Rayrace", backgroundCanvas).AddComponent<BackgroundRayrace>();
        Set(rayrace, "ownerCamera", backgroundCamera);
        // ControlPlayerScript goes on the Rayrace object itself, next to BackgroundRayrace.
        Set(rayrace, "controlPlayerScript", rayrace.gameObject.AddComponent<ControlPlayerScript>());
        Set(rayrace, "backgroundImg", SceneKit.Image("BackgroundImage", rayrace.transform));
        Set(rayrace, "rayraceImg", SceneKit.Image("RayraceImage", rayrace.transform));
        RectTransform shadow = SceneKit.Ui("TrackShadow", rayrace.transform).GetComponent<RectTransform>();
        Set(rayrace, "shadowRectransform", shadow);
        // Both shadow images are children of TrackShadow, so moving shadowRectransform moves the
        // two together.
        Set(rayrace, "shadowImgs", new[] { SceneKit.Image("TrackShadowLeft", shadow), SceneKit.Image("TrackShadowRight", shadow) });
        // The three sprite arrays are paired by index: entry 0 is the theatre art and entry 1 the
        // country art, for the backdrop, the track and the shadow alike.
        Set(rayrace, "backgroundSprites", new[] { SceneKit.Sprite("TheatreBackdrop", 640, 1136), SceneKit.Sprite("CountryBackdrop", 640, 1136) });
        Set(rayrace, "rayraceSprites", new[] { SceneKit.Sprite("TheatreTrack", 640, 200), SceneKit.Sprite("CountryTrack", 640, 200) });
        Set(rayrace, "shadowSprites", new[] { SceneKit.Sprite("TheatreShadow", 640, 40), SceneKit.Sprite("CountryShadow", 640, 40) });
        manager.rayraceController = rayrace;
        return manager;
    }

    /// <summary>
    /// Field names reach GameAssets.Set as strings, so the compiler does not check them against the
    /// target's fields, and a rename has to be made here by hand.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        GameAssets.Set(target, field, value);
    }

    /// <summary>A layer of random sprites laid edge to edge that recycles the ones the camera has passed.</summary>
    private static BackgroundLooping SpriteLayer(string name, Transform parent, float y, int count, float parallax)
    {
        GameObject go = SceneKit.Go(name, parent, new Vector3(0f, y, 0f));
        BackgroundLooping looping = go.AddComponent<BackgroundLooping>();
        // The prefab is a bare SpriteRenderer object, and the sprites come from the two theme
        // arrays.
        looping.spritePrefab = SceneKit.Prefab(SceneKit.Go<SpriteRenderer>(name + "Sprite").gameObject);
        looping.theatreSprites = new Sprite[count];
        looping.countrySprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Widths grow with the index so the sprites laid edge to edge differ. For a count of
            // 3, theatre widths are 200, 250 and 300 and country widths are 220, 260 and 300, all
            // 120 high.
            looping.theatreSprites[i] = SceneKit.Sprite(name + "Theatre" + i, 200 + 50 * i, 120);
            looping.countrySprites[i] = SceneKit.Sprite(name + "Country" + i, 220 + 40 * i, 120);
        }
        looping.spriteGap = 0.1f;
        looping.sortingValue = -20;
        // A parallax of 0 adds no mover. Country layers move at half the theatre factor, so the
        // curtains get 0.3 and 0.15.
        if (parallax > 0f)
        {
            BackgroundLayerMover mover = go.AddComponent<BackgroundLayerMover>();
            mover.theatreSpeedFactor = parallax;
            mover.countrySpeedFactor = parallax * 0.5f;
        }
        return looping;
    }

    /// <summary>A layer of crowd animations (View, Happy, Disappointed) with the component that plays them.</summary>
    private static BackgroundAnimLooping AnimLayer(GameObject go, string name)
    {
        BackgroundAnimLooping looping = go.AddComponent<BackgroundAnimLooping>();
        looping.emptyPrefab = SceneKit.Prefab(new GameObject(name + "Slot"));
        // Each theme gets two crowd variants, A and B. Country animations may be wider (1.8
        // against 1.5), with a 0.2 gap between them.
        looping.theatreAnimations = new[] { Viewer(name + "TheatreA"), Viewer(name + "TheatreB") };
        looping.countryAnimations = new[] { Viewer(name + "CountryA"), Viewer(name + "CountryB") };
        looping.maxWidthTheatreAnimation = 1.5f;
        looping.maxWidthCountryAnimation = 1.8f;
        looping.animationGap = 0.2f;
        go.AddComponent<BackgroundPlayAnimation>();
        return looping;
    }

    /// <summary>
    /// Builds one crowd animation prefab. View loops. Happy and Disappointed play once and then
    /// exit back to View. The transitions with a null source reach each of the three states through
    /// a parameter of the same name.
    /// </summary>
    private static GameObject Viewer(string name)
    {
        SpriteRenderer art = SceneKit.SpriteRenderer(name, null, 150, 120);
        AnimatorController c = SceneKit.Animator(art.gameObject);
        c.AddState("View", 1f, true);
        c.AddState("Happy", 1f);
        c.AddState("Disappointed", 1f);
        c.AddTransition(null, "View", "View");
        c.AddTransition(null, "Happy", "Happy");
        c.AddTransition(null, "Disappointed", "Disappointed");
        c.AddExitTransition("Happy", "View");
        c.AddExitTransition("Disappointed", "View");
        return SceneKit.Prefab(art.gameObject);
    }
}
