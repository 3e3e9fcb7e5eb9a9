/*
 * Tests the scene UI behaviours and tweens by building objects in code, advancing the test engine
 * with Engine.Run and Engine.Step, then reading transforms, colours, active flags and console
 * output. The constructor resets the engine before each test, since xUnit makes a new instance per
 * test, so objects left from one test do not run in another. Most objects are built inactive so
 * fields can be filled in before enabling. Timings are checked with Near, which allows a small
 * tolerance because the values come from frame-by-frame updates.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The UI behaviours on scene objects, driven frame by frame.
public class UiBehaviourTests
{
    public UiBehaviourTests()
    {
        Engine.Reset();
    }

    static void Near(float expected, float actual, float tolerance = 0.05f)
    {
        // Both bounds are inclusive, so a value off by exactly the tolerance still passes.
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    // An inactive object, so fields can be set before the components wake.
    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void AutoDisableTurnsTheObjectOffAfterEachEnable()
    {
        GameObject go = Inactive("Toast");
        go.AddComponent<AutoDisable>().wait = 2;
        go.SetActive(true);
        // At 1.9 seconds the 2-second wait has not run out; the further 0.2 seconds crosses it.
        Engine.Run(1.9f);
        Assert.True(go.activeSelf);
        Engine.Run(0.2f);
        Assert.False(go.activeSelf);

        // Enabling again restarts the wait, so the object turns itself off a second time.
        go.SetActive(true);
        Engine.Run(2.1f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void AutoMoveLoopsThroughItsPoints()
    {
        GameObject go = Inactive("Arrow");
        go.transform.localPosition = new Vector3(5, 5, 5);
        go.AddComponent<AutoMove>().points = new[]
        {
            new AutoMove.Point { position = Vector3.zero },
            new AutoMove.Point { position = new Vector3(10, 0, 0), moveTime = 2 }
        };
        go.SetActive(true);
        // Enabling snaps the object to the first point at once, discarding its starting (5,5,5).
        Assert.Equal(Vector3.zero, go.transform.localPosition);

        Engine.Run(1);
        // The second point takes 2 seconds, so after 1 second x is halfway, 5 of 10.
        Near(5, go.transform.localPosition.x);
        Engine.Run(1);
        Near(10, go.transform.localPosition.x);
        Engine.Run(1);
        // A further second after arriving brings x back to 0, the loop's first point.
        Near(0, go.transform.localPosition.x);
    }

    [Fact]
    public void AutoRotateTurnsBySpeedPerSecond()
    {
        GameObject go = new GameObject("Spinner");
        go.AddComponent<AutoRotate>().speed = new Vector3(0, 0, 90);
        Engine.Run(0.5f);
        // 90 degrees per second for 0.5 seconds gives 45. The object is active from creation, so
        // it turns from the first step.
        Near(45, go.transform.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void ButtonPressAnimationShrinksAndFadesWhileHeldThenRestores()
    {
        GameObject go = Inactive("Play");
        Image glow = new GameObject("Glow").AddComponent<Image>();
        glow.color = new Color(1, 1, 1, 0.8f);
        ButtonPressAnimation anim = go.AddComponent<ButtonPressAnimation>();
        anim.fadingGraphic = glow;
        go.SetActive(true);

        // The handlers are called directly, with null event data.
        anim.OnPointerDown(null);
        Engine.Run(0.5f);
        // While held, the scale shrinks to 0.9 and the glow fades fully out.
        Near(0.9f, go.transform.localScale.x, 0.01f);
        Near(0, glow.color.a, 0.01f);

        anim.OnPointerUp(null);
        Engine.Run(0.5f);
        Near(1, go.transform.localScale.x, 0.01f);
        // Release restores the scale to 1 and the glow to its starting alpha of 0.8, not to full.
        Near(0.8f, glow.color.a, 0.01f);
    }

    [Theory]
    [InlineData(true)]
    public void LinkedObjectsFollowTheirOwner(bool invert)
    {
        GameObject owner = Inactive("Menu");
        GameObject linked = new GameObject("Backdrop");
        linked.SetActive(invert);
        LinkedObjects links = owner.AddComponent<LinkedObjects>();
        // The null entry in the list has to be passed over on each enable and disable.
        links.linkedObjects = new[] { linked, null };
        links.invert = invert;

        owner.SetActive(true);
        // With invert set, the linked object starts active, goes off when the owner comes on, and
        // comes back on when the owner goes off.
        Assert.Equal(!invert, linked.activeSelf);
        owner.SetActive(false);
        Assert.Equal(invert, linked.activeSelf);
    }

    [Fact]
    public void UnityEventOnEnableFiresOnEachEnableAndDisable()
    {
        GameObject go = Inactive("Panel");
        UnityEventOnEnable events = go.AddComponent<UnityEventOnEnable>();
        events.m_enableEvent = new UnityEvent();
        events.m_disableEvent = new UnityEvent();
        string log = "";
        events.m_enableEvent.AddListener(() => log += "on ");
        events.m_disableEvent.AddListener(() => log += "off ");

        go.SetActive(true);
        go.SetActive(false);
        go.SetActive(true);
        // Each enable and each disable fires its own event once, in the order they happen.
        Assert.Equal("on off on ", log);
    }

    [Fact]
    public void GlobalTextFontApplierSetsTheFontOnDescendantTextsOnce()
    {
        Text own = new GameObject("Canvas").AddComponent<Text>();
        Text panel = new GameObject("Panel").AddComponent<Text>();
        panel.transform.SetParent(own.transform);
        Text label = new GameObject("Label").AddComponent<Text>();
        label.transform.SetParent(panel.transform);
        GlobalTextFontApplier applier = new GameObject("Fonts").AddComponent<GlobalTextFontApplier>();
        applier.parent = own.transform;
        applier.targetFont = new Font();
        applier.execute = true;

        Engine.Step(0.1f);
        // Texts below the parent at any depth get the font, while the parent's own Text does not.
        // Execute is cleared, so the work is done once.
        Assert.Same(applier.targetFont, panel.font);
        Assert.Same(applier.targetFont, label.font);
        Assert.Null(own.font);
        Assert.False(applier.execute);
    }

    // Reads back the quad the graphic builds.
    class ProbeRect : ColorRect
    {
        /// <summary>
        /// Fills a fresh VertexHelper through the graphic's own OnPopulateMesh and reads back
        /// vertex i.
        /// </summary>
        public UIVertex Vertex(int i)
        {
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            UIVertex v = new UIVertex();
            vh.PopulateUIVertex(ref v, i);
            return v;
        }
    }

    [Theory]
    [InlineData(0.5f, 0.5f, -100f, -50f)]
    public void ColorRectBuildsAQuadOverItsRectInItsColor(float pivotX, float pivotY, float minX, float minY)
    {
        GameObject go = Inactive("Backdrop");
        RectTransform rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(200, 100);
        rt.pivot = new Vector2(pivotX, pivotY);
        ProbeRect rect = go.AddComponent<ProbeRect>();
        go.SetActive(true);
        Color red = new Color(1, 0, 0, 1);
        rect.color = red;

        // A quad is 4 vertices joined as two triangles, hence 6 indices.
        Assert.Equal(4, rect.builtVertexCount);
        Assert.Equal(6, rect.builtIndexCount);
        // Worked example: a 200 by 100 rect with pivot 0.5,0.5 runs from -100,-50 to 100,50.
        // Vertices go bottom-left, top-left, then top-right, and each takes the graphic's colour.
        Assert.Equal(new Vector3(minX, minY, 0), rect.Vertex(0).position);
        Assert.Equal(new Vector3(minX, minY + 100, 0), rect.Vertex(1).position);
        Assert.Equal(new Vector3(minX + 200, minY + 100, 0), rect.Vertex(2).position);
        Assert.Equal((Color32)red, rect.Vertex(3).color);
    }

    class FlagChildToggle : ObservableBoolChildToggle
    {
        public ObservableBool flag = new ObservableBool(false);

        public override IObservableVariable<bool> GetVariable()
        {
            // Hands the toggle the test's own flag as the value it watches.
            return flag;
        }
    }

    [Theory]
    [InlineData(true)]
    public void ObservableBoolChildToggleShowsChildrenAsTheValueSays(bool invert)
    {
        FlagChildToggle toggle = null;
        GameObject child = null;
        // The toggle is built when the scene loads and is registered with InitComps before the
        // engine steps.
        SceneManager.RegisterScene("Toggle", () =>
        {
            toggle = new GameObject("Seat").AddComponent<FlagChildToggle>();
            toggle.invert = invert;
            child = new GameObject("Badge");
            child.transform.SetParent(toggle.transform);
            InitComps.AddInitComponentStatic(toggle);
        });
        SceneManager.LoadScene("Toggle");
        Engine.Step(0.1f);
        // The flag starts false, so with invert the child starts active.
        Assert.Equal(invert, child.activeSelf);

        toggle.flag.Value = true;
        // Changing the value flips the child at once, with no engine step.
        Assert.Equal(!invert, child.activeSelf);
    }

    class Target : MonoBehaviour
    {
        public int a;
        public string b;
    }

    [Fact]
    public void ObservableVarTrackerLogsALinePerPublicFieldOfItsTarget()
    {
        GameObject go = Inactive("Tracker");
        go.AddComponent<ObservableVarTracker>().target = go.AddComponent<Target>();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured while the object enables. The finally block restores the real
        // writer even if enabling throws, so later tests still write to the console.
        Console.SetOut(output);
        try
        {
            go.SetActive(true);
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // One line per public field of Target, each giving the field's type name and the field
        // name, as "Int32 a" and "System.String b".
        Assert.Equal(typeof(Target).GetFields().Length, lines.Length);
        Assert.Contains("Int32 a", lines);
        Assert.Contains("System.String b", lines);
    }

    [Fact]
    public void ASeatlessObjectFallsBackToSeatOne()
    {
        GameSeat seat = new GameObject("Seat1").AddComponent<GameSeat>();
        // The chip has no seat among its parents, so the lookup returns the seat on the object
        // named Seat1.
        Assert.Same(seat, GameSeat.FindRelatedSeat(new GameObject("Chip").transform));
    }

    [Fact]
    public void InterpolateTweensEaseToTheirTargets()
    {
        Transform parent = new GameObject("Table").transform;
        parent.localPosition = new Vector3(100, 0, 0);
        Transform chip = new GameObject("Chip").transform;
        chip.SetParent(parent);
        Image glow = new GameObject("Glow").AddComponent<Image>();
        // Each tween starts when constructed and runs for 1 second.
        Interpolate.Scale scale = new Interpolate.Scale(chip, Vector3.one, Vector3.one * 3, 1);
        Interpolate.Position move = new Interpolate.Position(chip, Vector3.zero, new Vector3(10, 0, 0), 1);
        Interpolate.Eulers turn = new Interpolate.Eulers(chip, Vector3.zero, new Vector3(0, 0, 90), 1, true);
        Interpolate.UIGraphicColor fade = new Interpolate.UIGraphicColor(glow, Color.white, new Color(0, 0, 0, 0), 1);

        Engine.Run(0.5f);
        Near(2, chip.localScale.x);
        // Position without the trailing flag works in world space: halfway to x 10 is world x 5,
        // even though the parent sits at x 100.
        Near(5, chip.position.x);
        Near(45, chip.localEulerAngles.z, 0.5f);
        Near(0.5f, glow.color.a);

        Engine.Run(0.6f);
        // After 1.1 seconds all four have finished and sit exactly on their end values.
        Assert.False(scale.isRunning || move.isRunning || turn.isRunning || fade.isRunning);
        Assert.Equal(Vector3.one * 3, chip.localScale);
        // World x 10 under a parent at x 100 is local x -90.
        Assert.Equal(new Vector3(-90, 0, 0), chip.localPosition);
        Near(90, chip.localEulerAngles.z, 0.01f);
        Assert.Equal(new Color(0, 0, 0, 0), glow.color);

        // A duration of 0 lands at once.
        scale = new Interpolate.Scale(chip, Vector3.one, Vector3.one * 2, 0);
        // With the flag set, Position targets localPosition, so the chip lands at local (1,1,1).
        move = new Interpolate.Position(chip, Vector3.zero, Vector3.one, 0, true);
        turn = new Interpolate.Eulers(chip, Vector3.zero, new Vector3(0, 0, 45), 0, true);
        fade = new Interpolate.UIGraphicColor(glow, Color.white, Color.white, 0);
        // None of these is running right after construction, and their values are already set
        // without any engine step.
        Assert.False(scale.isRunning || move.isRunning || turn.isRunning || fade.isRunning);
        Assert.Equal(Vector3.one * 2, chip.localScale);
        Assert.Equal(Vector3.one, chip.localPosition);
    }

    [Fact]
    public void AStoppedTweenStaysWhereItWas()
    {
        Transform chip = new GameObject("Chip").transform;
        Interpolate.Position move = new Interpolate.Position(chip, Vector3.zero, new Vector3(10, 0, 0), 1, true);
        Engine.Run(0.5f);
        // Stopping at the halfway point keeps x at 5 through a further second.
        move.Stop();
        Engine.Run(1);
        Near(5, chip.localPosition.x);
    }
}
