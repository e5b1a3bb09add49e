/*
 * Checks the hazards of each practice phase and the helpers behind them: a test launches the game,
 * starts a named phase with the buff declined, advances time with waits and reads positions,
 * colliders, particle and animator states, laser alpha and texts. A few tests instead build or
 * query objects directly: a bare pool, the border walls and the frame-rate label.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HazardTests : SceneTest
{
    static void Practice(string phase) => Run("startButton", "practiceModeButton", "phaseSelectButton " + phase, "buffSelectionNoButton");

    static bool Running => GameManager.Instance.GameStarted;

    static Vector2 At(string name) => Find(name).transform.position;

    static float LaserAlpha => Find("Gun Laser").GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void MissileWaitsThenHomesAndItsExplosionEndsTheRun()
    {
        Launch();
        Practice("Missile");
        Run("wait 0.9");
        // At 0.9 s the missile still sits at its start height of 4; by 1.4 s it has homed down to
        // about 2.8, and by 2.4 s its explosion has ended the run.
        Assert.Equal(4, At("Missile Head").y);
        Run("wait 0.5");
        Assert.Equal(2.8f, At("Missile Head").y, 1);
        Run("wait 1");
        Assert.True(Find("Missile Explosion").activeSelf);
        Assert.False(Find("Missile Head").GetComponent<CircleCollider2D>().enabled);
        Assert.Equal("killed by Missile", Text("Killed By Text"));
    }

    [Fact]
    public void MissileExplodesAtItsLifetimeEndAndStartsOverWhenShownAgain()
    {
        Launch();
        Practice("Missile");
        // The player moves right and down out of the missile's way, so it explodes only at its
        // lifetime end, near 3 s, and the run goes on.
        Run("press 540 960", "move 740 760", "wait 2.9");
        Assert.False(Find("Missile Explosion").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("Missile Explosion").activeSelf);
        Assert.True(Running);
        Run("release", "hit", "restartButton", "wait 1", "practiceModeButton", "phaseSelectButton Missile", "buffSelectionNoButton");
        // After the run is ended and the phase restarted, the missile is back at height 4 with its
        // explosion off and its collider on.
        Assert.Equal(4, At("Missile Head").y);
        Assert.False(Find("Missile Explosion").activeSelf);
        Assert.True(Find("Missile Head").GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void HeavyMachineGunFiresOneBurstAtATimeWhenThePlayerEntersItsSight()
    {
        Launch();
        Practice("Heavy Machine Gun");
        // At 1.2 s the player steps right into the gun's sight, and firing shows the laser at
        // alpha 0.35.
        Run("wait 1.2", "press 540 960", "move 740 960", "wait 0.3");
        Assert.Equal(0.35f, LaserAlpha);
        Assert.True(Find("Gun").GetComponent<ParticleSystem>().isPlaying);
        // Leaving and re-entering during the burst starts no second one: 0.4 s after release the
        // first still runs, and 0.5 s later the laser is back at full alpha.
        Run("move 340 960", "wait 0.3", "move 740 960", "wait 0.3", "release", "wait 0.4");
        Assert.Equal(0.35f, LaserAlpha);
        Run("wait 0.5");
        Assert.Equal(1f, LaserAlpha);
    }

    [Fact]
    public void HeavyMachineGunStopsAtItsLifetimeEndAndFadesItsLaser()
    {
        Launch();
        Practice("Heavy Machine Gun");
        // Past 6 s the gun's lifetime is over, so entering its sight fires nothing and the laser
        // fades out over about a second.
        Run("wait 6.1", "press 540 960", "move 740 960", "wait 0.3", "release");
        Assert.False(Find("Gun").GetComponent<EdgeCollider2D>().enabled);
        Assert.False(Find("Gun").GetComponent<ParticleSystem>().isPlaying);
        Assert.InRange(LaserAlpha, 0.1f, 0.9f);
        Run("wait 1");
        Assert.True(LaserAlpha <= 0);
    }

    [Fact]
    public void SniperAimsAtTheFirstColliderAndFiresOnSeeingThePlayer()
    {
        Launch();
        Practice("Sniper");
        // Before firing, the line ends at x 1.5 on the first collider it meets, and the animator
        // is held at speed 0.
        Run("wait 0.1");
        Assert.Equal(1.5f, Find("Rifle").GetComponent<LineRenderer>().GetPosition(1).x, 3);
        Assert.True(Find("Rifle").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, Find("Rifle").GetComponent<Animator>().speed);
        Run("press 540 960", "move 540 1160", "wait 0.5");
        Assert.Equal(1.5f, Find("Rifle").GetComponent<LineRenderer>().GetPosition(1).x, 3);
        Run("wait 0.6");
        // By 1.1 s the line reaches 2 + 2.8125 = 4.8125 and the animator runs at speed 1, so the
        // shot has fired.
        Assert.Equal(2 + 5 * 1080 / 1920f, Find("Rifle").GetComponent<LineRenderer>().GetPosition(1).x, 3);
        Assert.Equal(1, Find("Rifle").GetComponent<Animator>().speed);
    }

    [Fact]
    public void HungerTurnsAHitIntoASecondWithALabelFromThePool()
    {
        Launch();
        Practice("Hunger");
        // Hunger turns the hit into an extra second instead of ending the run: 1 s plus 1 reads 2.
        Run("wait 1", "hit");
        Assert.True(Running);
        Assert.Equal("2", Text("Survival Time Text"));
        GameObject[] labels() => Find("Increase Second Text Pooler").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        Assert.Single(labels(), l => l.activeSelf);
        Assert.Equal(0, labels().First(l => l.activeSelf).GetComponent<RectTransform>().anchoredPosition.x);
        Run("hit", "hit");
        // Three labels shown at once grow the pool to three; once all have hidden, the next hit
        // reuses one, so the count stays three.
        Assert.Equal(3, labels().Length);
        Assert.All(labels(), l => Assert.True(l.activeSelf));
        Run("wait 1");
        Assert.All(labels(), l => Assert.False(l.activeSelf));
        Run("hit");
        Assert.Equal(3, labels().Length);
    }

    [Fact]
    public void PoolWithoutGrowthReturnsNullWhenAllAreInUse()
    {
        Launch();
        var holder = new GameObject("Pool");
        // The holder stays inactive while the pooler is added, so it does not start before
        // reflection sets one object and no growth.
        holder.SetActive(false);
        GameObjectPooler pooler = holder.AddComponent<GameObjectPooler>();
        foreach ((string field, object value) in new (string, object)[] { ("pooledObject", Find("+1")), ("pooledAmount", 1), ("willGrow", false) })
            typeof(GameObjectPooler).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pooler, value);
        holder.SetActive(true);
        pooler.GetPooledObject().SetActive(true);
        // The only object is taken and shown, so a second request gets null.
        Assert.Null(pooler.GetPooledObject());
    }

    [Fact]
    public void WallGeneratorPutsAnEdgeOnEachScreenBorderOnItsLayer()
    {
        Launch();
        Transform[] walls = Find("Wall Generator").transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { "Wall Left", "Wall Top", "Wall Right", "Wall Bottom" }, walls.Select(w => LayerMask.layerNames[w.gameObject.layer]));
        // Each ray is masked to one wall's layer, so it can hit only that wall; expected length is
        // the axis distance to the border × |dir| / max(|x|, |y|), e.g. (−1, 0.5) gives 2.8125 ×
        // 1.118 ≈ 3.144.
        foreach ((Vector2 direction, float distance, int wall) in new[] { (new Vector2(-1, 0.5f), 5 * 1080 / 1920f, 0), (new Vector2(0.2f, 1), 5f, 1), (new Vector2(1, -1), 5 * 1080 / 1920f, 2), (new Vector2(0, -1), 5f, 3) })
        {
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(0, 0), direction, 20, 1 << walls[wall].gameObject.layer);
            Assert.Same(walls[wall], hit.transform);
            Assert.Equal(distance * direction.magnitude / System.Math.Max(System.Math.Abs(direction.x), System.Math.Abs(direction.y)), hit.distance, 3);
        }
    }

    [Fact]
    public void WallHelperHoldsItsAnimatorOnItsTimings()
    {
        Launch();
        Practice("Maze");
        Animator animator = Find("Maze Wall").GetComponent<Animator>();
        // The waits add up, so speed is sampled at 0.9, 2.4, 4.4 and 6.4 s, expecting held,
        // running, held, running.
        float[] speeds = new[] { 0.9f, 1.5f, 2f, 2f }.Select(t => { Example.Host.Wait(t); return animator.speed; }).ToArray();
        Assert.Equal(new[] { 0f, 1f, 0f, 1f }, speeds);
    }

    [Fact]
    public void CameraShakeMovesTheCameraAndPutsItBackEvenWhenCutOff()
    {
        Launch();
        Practice("Compression");
        Run("wait 1.2");
        Vector3 shaken = Camera.main.transform.position;
        Assert.InRange(new Vector2(shaken.x, shaken.y).magnitude, 0.0001f, 0.2f);
        Run("wait 2");
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        // The second run is ended and restarted mid-shake: the camera is still off its rest point
        // just after, and must be back within 0.5 s.
        Run("hit", "restartButton", "wait 1", "practiceModeButton", "phaseSelectButton Compression", "buffSelectionNoButton", "wait 1.2", "hit", "restartButton");
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Run("wait 0.5");
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void LookAtHelperFacesItsTargetWhileShown()
    {
        Launch();
        Practice("Arrow");
        Vector2 facing = Find("Arrow Head").transform.right;
        // The arrow head points down and left at 45°; after the restart it faces right again.
        Assert.Equal(-0.7071f, facing.x, 3);
        Assert.Equal(-0.7071f, facing.y, 3);
        Run("hit", "restartButton", "wait 1");
        Assert.Equal(1, Find("Arrow Head").transform.right.x, 3);
    }

    [Fact]
    public void AnimatorAndObjectHelpersActAfterTheirDelays()
    {
        Launch();
        Practice("Laser");
        Animator animator = Find("Laser Emitter").GetComponent<Animator>();
        Run("wait 0.9");
        Assert.False(animator.enabled);
        Run("wait 0.2");
        Assert.True(animator.enabled);
        // The same animator is checked again in the Laser Beam phase, off at 0.9 s; the beam
        // appears after about 1 s and hides once the run restarts.
        Run("hit", "restartButton", "wait 1", "practiceModeButton", "phaseSelectButton Laser Beam", "buffSelectionNoButton", "wait 0.9");
        Assert.False(animator.enabled);
        Assert.False(Find("Beam").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("Beam").activeSelf);
        Run("hit", "restartButton", "wait 1");
        Assert.False(Find("Beam").activeSelf);
    }

    [Fact]
    public void FpsDisplayShowsTheFrameTimeAndRate()
    {
        Launch();
        Run("wait 2");
        // At 60 fps a frame lasts 1000 / 60 ≈ 16.7 ms.
        Assert.Equal("16.7 ms (60 fps)", GUI.lastLabel);
    }
}
