// One test for each job of shared/jobs.md, played through the start's scenes with key or gamepad input.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void StartMenuMovesTheHighlightAndLoadsTheChosenScene()
    {
        Begin("Start");
        Run(100);
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        Run(1, "DownArrow");
        Assert.Null(Obj("Selection 0"));
        Assert.NotNull(Obj("Selection 1"));
        Run(1, "pad0.leftStick=0,0");
        Run(1, "pad0.leftStick=0,1");
        Assert.NotNull(Obj("Selection 0"));
        Run(1, "Space");
        Run(45);
        Assert.InRange(Obj("Black Hole").transform.localScale.x, 4f, 14f);
        Assert.InRange(Camera.main.GetComponent<AudioSource>().volume, 0.4f, 0.6f);
        RunUntil(() => Scene == "Main", 60);
        Run(60);
        Assert.InRange(Camera.main.GetComponent<AudioSource>().volume, 0.05f, 0.15f);
        Assert.InRange(Obj("Black Hole").transform.localScale.x, 5f, 13f);
    }

    [Fact]
    public void BoardHoldsTheBasesAndInMainTheTowers()
    {
        Begin("Main");
        Run(3);
        foreach (int y in new[] { 3, 4, 5 })
        {
            // Bases fill columns 0-1 (code 100) and 14-15 (code 200) on rows 3, 4 and 5.
            Assert.Equal(new[] { 100, 100, 200, 200 }, new[] { Code(0, y), Code(1, y), Code(14, y), Code(15, y) });
        }
        // The towers sit at x 3 and 12 on rows 1 and 7, in codes 105 (cold) and 205 (warm).
        Assert.Equal(new[] { 105, 105, 205, 205 }, new[] { Code(3, 1), Code(3, 7), Code(12, 1), Code(12, 7) });
        Assert.Equal(50, HP(0, 4).CurrentHP());
        Assert.Equal(new Vector3(7.5f, 4.25f, -10), Camera.main.transform.position);
        string[] view = EnginePlayer.View().Split('\n');
        Assert.Equal("##################", view[1]);
        // View shifts every cell by +1 and prints rows from y 10 down after a header line, so
        // view[1] is the border row above the board. view[6] is array row 5, which is board row 4,
        // and column 1 is board x 0.
        Assert.Equal("#B..I....|...F.b.#", view[6]);

        Begin(Scenes.Tutorial);
        Run(3);
        Assert.Equal(100, Code(0, 4));
        // The tutorial keeps the bases but has no tower at (3, 1).
        Assert.Equal(0, Code(3, 1));
    }

    [Fact]
    public void HeroesMoveWithKeysOrStickInsideTheBorder()
    {
        Begin("Main");
        Run(2);
        Run(30, "RightArrow", "UpArrow");
        Run(30, "S");
        Run(1);
        // In 30 frames (0.5 s) with Right and Up held, the cold hero goes from (3, 4) two units
        // along the diagonal. That is 2·0.707 ≈ 1.41 on each axis, checked to two decimals.
        Assert.Equal(3 + 2 * 0.707f, Hero(true).x, 2);
        Assert.Equal(4 + 2 * 0.707f, Hero(true).y, 2);
        Assert.Equal(2f, 4 - Hero(false).y, 2);
        Run(120, "LeftArrow");
        // After 120 frames of LeftArrow the hero stays inside the border, within 0.1 of x 0.
        Assert.InRange(Hero(true).x, 0f, 0.1f);
        Obj("Cold Hero").GetComponent<HeroController>().EnableMove(false);
        Run(30, "RightArrow");
        // Once EnableMove(false) is called, the keys no longer move the cold hero.
        Assert.InRange(Hero(true).x, 0f, 0.1f);
        Run(30, "pad1.leftStick=-1,0");
        Run(1);
        Assert.Equal(10f, Hero(false).x, 2);
    }

    [Fact]
    public void SpawningPaysTheCostAndShowsTheCosts()
    {
        Begin("Main");
        Run(300);
        Assert.Equal("5", Label("Cold Saber Cost").text);
        Assert.Equal(Color.green, Label("Cold Saber Cost").color);
        // Dividing gray by 0.7 gives 0.714 on the colour channels and about 1.43 on alpha. The
        // comparison is exact, so the label must be built by that same division.
        Assert.Equal(Color.gray / .7f, Label("Cold Mage Cost").color);
        Run(1, "O", "H");
        Run(2);
        Assert.Equal(101, Code(3, 4));
        Assert.Equal(202, Code(12, 4));
        Assert.Equal(6, SpawnController.instance.GetChessList().Count);
        // The cold side ends 3 gold ahead of the warm side after each spawns a piece.
        Assert.Equal(Gold(false) + 3, Gold(true));
    }

    [Fact]
    public void WheelSelectsShowsAndPlacesWithTheGamepad()
    {
        Begin("Main");
        Run(240);
        GameController.instance.SetClockActive(false);
        Run(1, "pad0.rightStick=0,1");
        Assert.NotNull(Obj("Board"));
        Assert.Equal(new[] { "Saber", "15", "1", "Range: 1" },
            new[] { Label("Cold Name").text, Label("Cold HP").text, Label("Cold Damage").text, Label("Cold Range").text });
        // 5 and 13 are the numbers of cells within Manhattan distance 1 and 2 (2r²+2r+1), matching
        // "Range: 1" for Saber and "Range: 2" for Archer.
        Assert.Equal(5, Count("Range"));
        Run(1, "pad0.rightStick=1,0");
        Assert.Equal(new[] { "Archer", "6", "3", "Range: 2" },
            new[] { Label("Cold Name").text, Label("Cold HP").text, Label("Cold Damage").text, Label("Cold Range").text });
        // Pushing the right stick to (1, 0) turns the arrow to -90° about z.
        Assert.Equal(Quaternion.Euler(0, 0, -90), Obj("Arrow").transform.rotation);
        Assert.Equal(13, Count("Range"));
        Assert.NotNull(Obj("Wheel Archer"));
        Assert.Null(Obj("Wheel Mage"));
        Run(1, "pad0.rightStick=1,0", "pad0.rightShoulder");
        Run(1);
        Assert.Equal(102, Code(3, 4));
        Assert.NotNull(Obj("Wheel Saber"));
        Assert.Null(Obj("Wheel Archer"));
        // Placing a piece clears the name label and moves the wheel on to the next piece, Saber.
        Assert.Equal("", Label("Cold Name").text);
        Run(40);
        Assert.Null(Obj("Board"));
        // Within 40 frames of placing, the board and every range marker are gone.
        Assert.Equal(0, Count("Range"));
    }

    [Fact]
    public void KillPaysTheKillersSideWithTextAndBall()
    {
        Begin("Main");
        Run(60);
        Run(1, "O");
        Run(2);
        HP(3, 4).Hurt(15);
        Run(1);
        Assert.Equal(0, Code(3, 4));
        Assert.Equal("+1", Label("Bounty Text").text);
        // The bounty text is red: red channel 1, blue channel 0.
        Assert.Equal((1f, 0f), (Label("Bounty Text").color.r, Label("Bounty Text").color.b));
        float y = Obj("Bounty").transform.position.y;
        GoldTextController warmGold = Obj("Warm Gold").GetComponent<GoldTextController>();
        RunUntil(() => Obj("Bounty Ball") == null, 200);
        Run(1);
        Assert.True(warmGold.transform.localScale.x > 1f);
        Assert.True(Obj("Bounty").transform.position.y > y);
        // The gap of 6 is the 5 the cold side paid for its saber (cost "5" in the spawn test) plus
        // the 1 bounty paid to the warm side.
        Assert.Equal(Gold(true) + 5 + 1, Gold(false));
    }

    [Fact]
    public void TicksMakeAdjacentPiecesFightUntilTheyDie()
    {
        Begin("Main");
        Run(60, "RightArrow", "A");
        Run(1, "O", "T");
        Run(1);
        HPManager cold = HP(7, 4), warm = HP(8, 4);
        RunUntil(() => cold.CurrentHP() < 15, 90);
        // At the tick where the cold saber first drops below 15, the warm one has already lost
        // exactly 1.
        Assert.Equal(14, warm.CurrentHP());
        Assert.Contains("saber_attack", EnginePlayer.clipsPlayed);
        Assert.True(cold.ps.isPlaying);
        RunUntil(() => Code(7, 4) == 0 && Code(8, 4) == 0, 1200);
        Assert.NotNull(Obj("Death Blast"));
        Run(40);
        Assert.Null(Obj("Death Blast"));
        // Six pieces after the two spawns fall back to four once both sabers have died.
        Assert.Equal(4, SpawnController.instance.GetChessList().Count);
    }

    [Fact]
    public void FallenBaseEndsTheGameAndAKeyReturnsToStart()
    {
        Begin("Main");
        Run(3);
        HP(14, 4).Hurt(50);
        Run(1);
        Assert.Equal("Ice Victory!", Label("End Text").text);
        Assert.Equal(Color.blue, Label("End Text").color);
        Assert.True(Camera.main.GetComponent<FrostEffect>().enabled);
        Assert.Contains("ice_win", EnginePlayer.clipsPlayed);
        Run(30, "RightArrow");
        Run(1, "O");
        // After the end text, movement keys and spawn keys have no effect: the hero stays at x 3
        // and no piece appears at (3, 4).
        Assert.Equal(3f, Hero(true).x, 2);
        Assert.Equal(0, Code(3, 4));
        Run(1, "Space");
        Run(120);
        Assert.Equal("Main", Scene);
        Run(60);
        Run(1, "Space");
        RunUntil(() => Scene == "Start", 200);

        Begin(Scenes.Tutorial);
        Run(1, "Escape");
        RunUntil(() => Scene == "Start", 300);
    }

    [Fact]
    public void TutorialCanBePlayedToItsEndWithKeys()
    {
        Begin(Scenes.Tutorial);
        RunUntil(() => Obj("Blue Square") != null, 2500);
        Image panel = Obj("Button Panel").GetComponent<Image>();
        Run(15);
        Assert.NotEqual(Color.white, panel.color);
        // The panel colour stays off white while the squares are waiting, and turns white once
        // they are reached.
        Reach(4, 3, 11, 3);
        Assert.Equal(Color.white, panel.color);
        Spawn("O", "T", "Right Stick");
        Assert.Equal(new Vector2(-527, -332), ((RectTransform)Obj("Ice Stats Panel").transform).anchoredPosition);
        Assert.Equal("Saber", Label("Ice Soldier").text);
        Reach(5, 3, 10, 3);
        Spawn("Semicolon", "H", "Right Stick");
        Reach(7, 2, 8, 2);
        Spawn("O", "T", "Y");
        Reach(7, 3, 8, 3);
        Spawn("O", "T", "Y");
        Reach(7, 4, 8, 4);
        Spawn("O", "T", "Y");
        Reach(5, 3, 10, 3);
        Spawn("K", "F", "X");
        Reach(3, 3, 12, 5);
        Spawn("L", "G", "A");
        RunUntil(() => Scene == "Main", 1200);
    }

    static void Reach(int coldX, int coldY, int warmX, int warmY)
    {
        RunUntil(() => Obj("Blue Square") != null, 2500);
        Assert.Equal(new Vector3(warmX, warmY), Obj("Red Square").transform.position);
        Walk(coldX, coldY, warmX, warmY);
        RunUntil(() => Obj("Blue Square") == null, 30);
    }

    static void Spawn(string coldKey, string warmKey, string hint)
    {
        RunUntil(() => Obj(hint) != null, 1500);
        Run(1, coldKey, warmKey);
        RunUntil(() => Obj(hint) == null, 30);
    }

    [Fact]
    public void MusicPlaysAndTheClockSpeedsUpByStage()
    {
        Begin("Main");
        Run(70);
        AudioSource bgm = Camera.main.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Single(EnginePlayer.clipsPlayed, "battle_music");
        RunUntil(() => Time.time > 30.1f, 2000);
        Assert.Equal(1.1f, bgm.pitch, 3);
        Assert.Equal(1 / 1.1f, GameController.instance.clockInterval, 3);
        RunUntil(() => Time.time > 120.1f, 6000);
        // By 120 s four speed-ups have applied, alternating 1.1 and 1.2: 1.32² ≈ 1.742 on the
        // pitch. The clock interval is its reciprocal, ≈ 0.574 s.
        Assert.Equal(1.1f * 1.2f * 1.1f * 1.2f, bgm.pitch, 3);
        Assert.Equal(1 / (1.1f * 1.2f * 1.1f * 1.2f), GameController.instance.clockInterval, 3);
    }

    [Fact]
    public void HealthDisplaysFollowHP()
    {
        Begin("Main");
        Run(60);
        Run(1, "O");
        Run(2);
        HP(3, 4).Hurt(5);
        Run(2);
        // A piece with 15 HP hurt by 5 has its bar scaled to 10/15 ≈ 0.667.
        Assert.Equal(10f / 15, MapController.instance.ObjectMap()[3, 4].transform.GetChild(0).GetChild(0).localScale.x, 3);

        HPManager tower = HP(3, 1);
        tower.Hurt(5);
        AnimationBloodContent bar = tower.GetComponent<AnimationBloodContent>();
        RunUntil(() => bar.child_blood_content_outer.transform.localScale.x > 0.1f, 60);
        Assert.Equal(0.2f, bar.child_blood_content_outer.transform.localScale.x, 3);
        // The outer bar moves first while the inner bar is still empty; the inner one fills later.
        Assert.Equal(0f, bar.child_blood_content.transform.localScale.x, 3);
        RunUntil(() => bar.child_blood_content.transform.localScale.x > 0.1f, 60);
        Run(10);
        Assert.True(bar.child_blood_content_outer.GetComponent<SpriteRenderer>().color.a > 0.95f);

        HPManager home = HP(14, 4);
        home.Hurt(10);
        Assert.True(home.ps.isPlaying);
        Slider slider = home.GetComponent<slider_manager>().slider;
        // Only changes of value are recorded, so the list is the sequence of distinct slider
        // values seen.
        var seen = new System.Collections.Generic.List<float> { slider.value };
        for (int i = 0; i < 50; i++)
        {
            Run(1);
            if (slider.value != seen[^1]) seen.Add(slider.value);
            // The next hit lands in the frame between the flash's last write and its end.
            if (seen.Count == 6 && home.CurrentHP() == 40) home.Hurt(5);
        }
        // The slider flashes between 50 and 40 three times, then after the extra hit it flashes
        // between 35 and 40.
        Assert.Equal(new[] { 50f, 40f, 50f, 40f, 50f, 40f, 35f, 40f, 35f, 40f, 35f }, seen);
        LighteningBaseBlood lightning = home.GetComponent<LighteningBaseBlood>();
        // The lightning spans the full 7.23 scaled by the 35 of 50 HP left, a factor of 0.7.
        Assert.Equal(7.23f * 0.7f, lightning.lightening_end1.transform.position.x - lightning.lightening_begin1.transform.position.x, 3);
    }

    [Fact]
    public void DecorationsSitOnTheirObjectsAndRun()
    {
        Begin("Start");
        Run(1);
        Quaternion spin = Obj("Black Hole").transform.rotation;
        Run(10, "UpArrow");
        Assert.True(Obj("Wheel").GetComponent<Rigidbody>().angularVelocity.x < 0);
        Assert.NotEqual(spin, Obj("Black Hole").transform.rotation);
        Run(100);
        Assert.InRange(Obj("Title").transform.position.y, 0.5f, 0.7f);

        Begin("Main");
        Run(400);
        Assert.True(Obj("Splitter").GetComponent<Renderer>().sharedMaterial.textureOffsets["_MainTex"].x > 0);
        Assert.NotNull(Obj("Ice Base").GetComponent<home_script>());
        Run(30, "RightArrow");
        Assert.True(Count("Echo") > 0);
        Assert.Equal(1f, Obj("Echo").GetComponent<SpriteRenderer>().color.a);
        AuraController aura = Obj("Aura").GetComponent<AuraController>();
        Assert.Equal(0f, aura.GetComponent<SpriteRenderer>().color.a);
        aura.Glow();
        Run(60);
        Assert.InRange(aura.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);

        Run(1, "O");
        Run(3);
        GameObject saber = SpawnController.instance.GetChessList().Last();
        // A newly spawned saber shows its inner child only after a while, and starts nearly
        // transparent.
        Assert.False(saber.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.True(saber.GetComponent<SpriteRenderer>().color.a < 0.2f);
        Run(60);
        Assert.True(saber.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        saber.GetComponent<saber_attack_script>().makeattack = true;
        Run(1);
        // Setting makeattack gives the saber a velocity of 5 along x on the next frame.
        Assert.Equal(5f, saber.GetComponent<Rigidbody2D>().velocity.x);
        Run(15, "UpArrow");
        Run(1, "L");
        Run(2);
        GameObject assasin = SpawnController.instance.GetChessList().Last();
        assasin.GetComponent<AssasinAttack>().Attack();
        Run(1);
        Assert.Equal("Beam", assasin.GetComponent<AssasinAttack>().child_block_1.GetComponent<MeshRenderer>().sortingLayerName);
        Run(15, "UpArrow");
        Run(600);
        Run(1, "K");
        Run(2);
        Assert.NotNull(SpawnController.instance.GetChessList().Last().GetComponent<MageAttack>().child.GetComponent<Attack_magic_action_delete_when_use>());
    }
}
