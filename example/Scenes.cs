// Builds each scene in code as its Unity scene holds it, with blank placeholder art.
// Prefabs sit under an inactive "Prefabs" object, out of the scene as Unity keeps assets.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Both roots are replaced on every Build. Each helper below parents under them, so they must
    /// be made before any scene content.
    /// </summary>
    static Transform canvas, prefabs;

    public static void Build(string name)
    {
        // With no parent, these become scene roots.
        canvas = Make("Canvas", null);
        prefabs = Make("Prefabs", null);
        // The Prefabs root is kept inactive, so templates made under it stay out of play, and the
        // printed scene skips them.
        prefabs.gameObject.SetActive(false);
        if (name == "GameplayHand")
        {
            BuildHand();
        }
        else
        {
            // Any scene name other than "GameplayHand" builds the finger scene.
            BuildFinger();
        }
    }

    static void BuildHand()
    {
        HandSceneManager hand = Add<HandSceneManager>("HandSceneManager", null);
        hand.handSprites = Group("Hand").content;
        hand.handImageHolder = Add<Image>("Hand", canvas, 300, 400);
        hand.defaultNailSprite = Art("DefaultNail", 4, 4, Color.white);
        hand.nailShapeSprites = Group("NailShapes", true);
        // Shapes 2 and 3 start locked at 1. AdsManager sets an entry to 0 when a rewarded video
        // unlocks it.
        hand.nailShapeSprites.lockedItems = new[] { 0, 0, 1, 1 };
        hand.nailShapeMaskHolders = new Image[5];
        hand.nailImageHolders = new RawImage[5];
        hand.decosHolders = new Transform[5];
        hand.ringsImageHoolders = new Image[5];
        hand.ringsAnimator = Add<Animator>("Rings", hand.handImageHolder.transform);
        hand.tapHereAnimator = Add<Animator>("TapHereArrows", canvas);
        hand.tapHereArrowsHolder = hand.tapHereAnimator.transform;
        // Makes one set per finger, five in all: a nail mask with a "Texture" raw image and a
        // "Decos" holder, a ring holder with an inner "Ring" image, and a tap-here arrow.
        for (int i = 0; i < 5; i++)
        {
            hand.nailShapeMaskHolders[i] = Add<Image>("Nail" + i, hand.handImageHolder.transform);
            hand.nailImageHolders[i] = Add<RawImage>("Texture", hand.nailShapeMaskHolders[i].transform);
            hand.decosHolders[i] = Make("Decos", hand.nailShapeMaskHolders[i].transform);
            hand.ringsImageHoolders[i] = Add<Image>("Ring" + i, hand.ringsAnimator.transform);
            Add<Image>("Ring", hand.ringsImageHoolders[i].transform);
            Add<Image>("Arrow" + i, hand.tapHereArrowsHolder);
        }
        hand.braceletImageHolder = Add<Image>("Bracelet", hand.handImageHolder.transform);
        hand.copyNailsLayer = Make("CopyLayer", canvas);
        hand.copyButtonBg = Add<Image>("CopyButton", canvas);
        // The copy button's image starts disabled, so the printed scene shows it as "(off)".
        hand.copyButtonBg.enabled = false;
        hand.xSprite = Art("X", 4, 4, Color.white);
        // Builds the chain NailShapes, ScrollView, Viewport, Content and keeps only the innermost
        // holder.
        hand.nailShapesContentHolder = Make("Content", Make("Viewport", Make("ScrollView", Make("NailShapes", canvas))));
        for (int i = 0; i < 4; i++)
        {
            Add<Image>("Shape" + i, hand.nailShapesContentHolder).sprite = hand.nailShapeSprites.content[i];
            // Shape i was just added, so it is child i of the content holder. Its lock button
            // becomes its child 0, which AdsManager hides on unlock.
            Add<LockButton>("Lock" + i, hand.nailShapesContentHolder.GetChild(i));
        }
        // "More" is a fifth child, index 4, with no lock under it.
        Make("More", hand.nailShapesContentHolder);
        hand.decoReplicaPrefab = Add<Image>("Deco", prefabs).gameObject;
        TattooControll tattooControll = Add<TattooControll>("TattooControll", canvas);
        tattooControll.mask = hand.handImageHolder;
        tattooControll.targetParent = Make("Tattoos", hand.handImageHolder.transform);
        tattooControll.tattooPrefab = Add<Image>("Tattoo", prefabs, 80, 80).gameObject;
        tattooControll.tattooPrefab.AddComponent<Tattoo>();
        // The Frame that holds the delete button is switched off, so clones of the tattoo start
        // without it.
        Add<RotationLock>("DeleteButton", Make("Frame", tattooControll.tattooPrefab.transform)).transform.parent.gameObject.SetActive(false);
        // The order fixes the pop-up indexes: 0 Tattoos, 1 Rings, 2 Bracelets.
        hand.selectionButtonsHolder = SelectionPopUp(Group("Tattoos"), Group("Rings"), Group("Bracelets"));
        Add<AdsManager>("AdsManager", null);
    }

    static void BuildFinger()
    {
        PaintSetUp paint = Add<PaintSetUp>("PaintSetUpManager", null);
        // The paint engine gets a RawImage beside it, and its undo is turned on.
        paint.paintEngine = Add<AdvancedMobilePaint.AdvancedMobilePaint>("PaintEngine", canvas);
        paint.paintEngine.gameObject.AddComponent<RawImage>();
        paint.paintEngine.undoEnabled = true;
        paint.drawPoint = Make("DrawPoint", paint.paintEngine.transform);
        paint.mainTexture = Art("NailBase", 200, 300, Color.white);
        paint.colorsHolder = Make("Colors", canvas);
        Add<Image>("Swatch", Make("Red", paint.colorsHolder)).color = Color.red;
        Add<Image>("Swatch", Make("Green", paint.colorsHolder)).color = Color.green;
        FingerSceneManager finger = Add<FingerSceneManager>("FingerSceneManager", null);
        finger.paintSetUp = paint;
        // This nail-shape group has no lockedItems array.
        finger.nailShapeSprites = Group("NailShapes", true);
        finger.decosHolder = Make("Decos", paint.paintEngine.transform);
        finger.decoPrefab = Add<Image>("Deco", prefabs, 20, 20).gameObject;
        // The index order here is GlitteryNailPolish 0, Stickers 1, Patterns 2, Decals 3,
        // Rhinestones 4.
        SelectionPopUp(Group("GlitteryNailPolish"), Group("Stickers"), Group("Patterns"), Group("Decals"), Group("Rhinestones"));
    }

    static Transform SelectionPopUp(params ContentDataAsset[] groups)
    {
        // The MenuManager lives on the canvas and keeps the group list. The pop-up gets six
        // buttons, so with four items per group, two are always hidden when it opens.
        MenuManager menu = canvas.gameObject.AddComponent<MenuManager>();
        menu.selectionGroups = groups;
        menu.selectionPopUp = Add<SelectionManager>("SelectionPopUp", canvas).gameObject;
        menu.selectionButtonsHolder = Make("Buttons", menu.selectionPopUp.transform);
        for (int i = 0; i < 6; i++)
        {
            Add<Image>("Button" + i, menu.selectionButtonsHolder);
        }
        // The pop-up starts closed and is opened by MenuManager.ShowSelectionPopUp.
        menu.selectionPopUp.SetActive(false);
        return menu.selectionButtonsHolder;
    }

    // Four grey items, or four nail shapes as big as the nail's base texture.
    static ContentDataAsset Group(string name, bool nailShapes = false)
    {
        ContentDataAsset group = new ContentDataAsset { name = name, content = new Sprite[4] };
        for (int i = 0; i < 4; i++)
        {
            // Nail shapes are made 200x300, the same size as the finger scene's NailBase texture.
            group.content[i] = nailShapes ? Art(name + i, 200, 300, Color.white, true) : Art(name + i, 64, 64, new Color(0.5f, 0.5f, 0.5f, 1));
        }
        return group;
    }

    // Placeholder art: one colour, or an oval of it on a clear ground (a nail's shape).
    static Sprite Art(string name, int width, int height, Color color, bool oval = false)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        Color[] pixels = texture.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
        {
            // Maps each pixel's centre to the range -1 to 1 along each axis. For example, with
            // width 200, column 0 gives -0.995 and column 100 gives 0.005.
            float x = (i % width + 0.5f) * 2 / width - 1;
            float y = (i / width + 0.5f) * 2 / height - 1;
            // A pixel outside the unit circle gets the default Color, all zeros, so its alpha is 0
            // and it is clear.
            pixels[i] = !oval || x * x + y * y < 1 ? color : new Color();
        }
        texture.SetPixels(pixels);
        return new Sprite { name = name, texture = texture };
    }

    static Transform Make(string name, Transform parent, float width = 0, float height = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        // A zero size is the default, and the printed scene leaves it out.
        obj.transform.sizeDelta = new Vector2(width, height);
        return obj.transform;
    }

    static T Add<T>(string name, Transform parent, float width = 0, float height = 0) where T : Component, new()
    {
        // Each component gets its own new object named after it.
        return Make(name, parent, width, height).gameObject.AddComponent<T>();
    }
}
