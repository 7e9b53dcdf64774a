/*
 * Drives the game scene through scripted input and frame steps to check furniture taps, NPC
 * interaction and dialogue, NPC wandering and camera control. Each test starts from the GameTest
 * scene and often buys and places furniture first with BuyAndPlace. It then issues commands
 * through Run or advances frames with Scene.Step, and asserts on found objects, their components
 * and the captured output. The order of the BuyAndPlace calls decides which button panel index a
 * tap at 324 1284 or 756 1284 is expected to open.
 */
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    /// <summary>
    /// Two items are placed and tapped in turn to show the panels are exclusive: opening panel 1
    /// must also close panel 0. After the first tap, the click sound must be the last line of
    /// output.
    /// </summary>
    [Fact]
    public void TappingPlacedFurnitureOpensOnlyItsButtonPanelWithAClick()
    {
        BuyAndPlace(2);
        BuyAndPlace(1);
        Run("tap 324 1284");
        Assert.True(Shown("ButtonPanel", 0));
        Assert.False(Shown("ButtonPanel", 1));
        Assert.EndsWith("AudioSource.Play: ClickAudio", output.ToString().TrimEnd());

        Run("tap 756 1284");
        Assert.False(Shown("ButtonPanel", 0));
        Assert.True(Shown("ButtonPanel", 1));
    }

    /// <summary>
    /// NPC1 is moved to (0, -5, 0) first, so its walk to the interaction point can be checked
    /// against the placed bench. The loop steps up to 1000 frames until the dialogue box opens and
    /// fails on any frame where InBench reports NPC1 inside the bench. Each NPC must then end
    /// within 0.5 units of its own point, (-3.5, 3) and (-0.5, 3).
    /// </summary>
    [Fact]
    public void InteractingSendsBothNpcsAroundPlacedFurnitureToItsPointsThenOpensItsDialogue()
    {
        BuyAndPlace(1);
        BuyAndPlace(0);
        Transform npc1 = Find("NPC1").transform, npc2 = Find("NPC2").transform;
        npc1.position = new Vector3(0, -5, 0);
        Run("tap 324 1284", "click InteractiveButton");

        Image box = Find("DialogueBox").GetComponent<Image>();
        for (int frame = 0; frame < 1000 && !box.enabled; frame++)
        {
            Scene.Step();
            Assert.False(InBench(npc1.position));
        }
        Assert.True(box.enabled);
        Assert.True(Vector2.Distance(npc1.position, new Vector2(-3.5f, 3)) < 0.5f);
        Assert.True(Vector2.Distance(npc2.position, new Vector2(-0.5f, 3)) < 0.5f);
        Assert.Equal("华佗", TextOf("LeftName"));
    }

    /// <summary>
    /// The dialogue is started directly through EventManager with the cabinet's name as the event
    /// argument, so no NPCs walk first. A line shows only its first character, a click completes
    /// it, the next click advances, and the one second wait lets the next speaker's line finish on
    /// its own. While the dialogue is open, a furniture tap opens no panel; after the last two
    /// clicks the box closes, the line clones are gone, NPC1 is walking again and the same tap
    /// opens the panel.
    /// </summary>
    [Fact]
    public void DialogueRevealsEachLineAndAPressCompletesItThenMovesOnThenCloses()
    {
        BuyAndPlace(1);
        EventManager.ExecuteEvent("开始对话", new object[] { "MedicineCabinet" });
        Assert.True(Find("DialogueBox").GetComponent<Image>().enabled);
        Assert.Equal("这", TextOf("LeftText"));
        Assert.Equal("华佗", TextOf("LeftName"));
        Assert.Equal("华佗正常", Find("LeftImage").GetComponent<Image>().sprite.name);
        Run("tap 324 1284");
        Assert.False(Shown("ButtonPanel"));

        Run("click DialogueBox");
        Assert.Equal("这药柜真气派！", TextOf("LeftText"));
        Assert.True(Shown("DialogueLine(Clone)", 0));

        Run("click DialogueLine(Clone)");
        Assert.False(Shown("DialogueLine(Clone)", 0));
        Assert.True(Shown("RightBox", 1));
        Assert.Equal("张仲景", TextOf("RightName", 1));
        Assert.Equal("药", TextOf("RightText", 1));
        Run("wait 1");
        Assert.Equal("药材都能放下了。", TextOf("RightText", 1));

        Run("click DialogueBox");
        Assert.Equal("兔兔", TextOf("LeftName", 2));
        // The third speaker's portrait at index 2 is expected at a scale of 0.1, while the first
        // speaker's portrait at index 0 stays at 1.
        Assert.Equal(0.1f, Find("LeftImage", 2).GetComponent<Image>().rectTransform.localScale.x);
        Assert.Equal(1f, Find("LeftImage", 0).GetComponent<Image>().rectTransform.localScale.x);

        Run("click DialogueBox", "click DialogueBox");
        Assert.False(Find("DialogueBox").GetComponent<Image>().enabled);
        Assert.DoesNotContain(Scene.Objects(), o => o.name == "DialogueLine(Clone)");
        Assert.Equal(1, Find("NPC1").GetComponent<Animator>().GetInteger("isMove"));
        Run("tap 324 1284");
        Assert.True(Shown("ButtonPanel"));
    }

    /// <summary>
    /// isMove starts at 0, so the NPC idles first. The loop steps up to 300 frames and stops at the
    /// first frame where NPC1 is flagged as moving and its x actually changed. The sign of its x
    /// scale must match the sign of that step, so walking right needs a positive scale.
    /// </summary>
    [Fact]
    public void NpcsIdleThenWalkFacingTheirWay()
    {
        Transform npc = Find("NPC1").transform;
        Animator animator = Find("NPC1").GetComponent<Animator>();
        Assert.Equal(0, animator.GetInteger("isMove"));
        for (int frame = 0; frame < 300; frame++)
        {
            Vector3 before = npc.position;
            Scene.Step();
            float dx = npc.position.x - before.x;
            if (animator.GetInteger("isMove") == 1 && dx != 0)
            {
                Assert.Equal(Math.Sign(dx), Math.Sign(npc.localScale.x));
                return;
            }
        }
        Assert.Fail("NPC1 never walked");
    }

    /// <summary>
    /// Waits until NPC1 starts walking, measures one frame's heading, and drops a trigger collider
    /// tagged Obstacle in its way.
    /// </summary>
    [Fact]
    public void AWanderingNpcTurnsAwayFromAnObstacleItEnters()
    {
        Transform npc = Find("NPC1").transform;
        while (Find("NPC1").GetComponent<Animator>().GetInteger("isMove") == 0)
            Scene.Step();
        Vector3 start = npc.position;
        Scene.Step();
        Vector3 at = npc.position, heading = at - start;
        GameObject rock = new GameObject("Rock", typeof(Collider2D));
        rock.tag = "Obstacle";
        Collider2D collider = rock.GetComponent<Collider2D>();
        collider.isTrigger = true;
        // Scaling the heading by 0.6 over its larger component puts the rock 0.6 units ahead on
        // that axis: a heading of (0.02, 0.01) gives a scale of 30 and an offset of (0.6, 0.3).
        rock.transform.position = at + heading * (0.6f / Math.Max(Math.Abs(heading.x), Math.Abs(heading.y)));

        Scene.Step();
        Vector2 away = (Vector2)at - collider.ClosestPoint(at), moved = npc.position - at;
        // A positive dot product between the direction from the rock's closest point to the NPC
        // and the NPC's next step means that step leads away from the rock.
        Assert.True(away.x * moved.x + away.y * moved.y > 0);
    }

    /// <summary>
    /// Drags shift the virtual camera and pinches change its orthographic size, each checked to
    /// three decimal places. A drag made while the shop is open leaves x at -1, and the same drag
    /// after BackButton moves it on to -2. The second outward pinch stops at 2 and the last pinch
    /// at 5, which this test treats as the zoom limits.
    /// </summary>
    [Fact]
    public void CameraPansAndZoomsWithinItsLimitsAndDoesNotPanWhileTheShopIsOpen()
    {
        Transform vcam = Find("CM vcam").transform;
        CinemachineVirtualCamera lens = Find("CM vcam").GetComponent<CinemachineVirtualCamera>();
        Run("drag 540 960 10 0");
        Assert.Equal(-1, vcam.position.x, 3);
        Run("drag 540 960 0 -100");
        Assert.Equal(5, vcam.position.y, 3);
        Run("click RenovationButton", "drag 540 960 10 0");
        Assert.Equal(-1, vcam.position.x, 3);
        Run("click BackButton", "drag 540 960 10 0");
        Assert.Equal(-2, vcam.position.x, 3);

        Run("pinch 440 960 -50 0 640 960 50 0");
        Assert.Equal(2.5f, lens.m_Lens.OrthographicSize, 3);
        Run("pinch 440 960 -50 0 640 960 50 0");
        Assert.Equal(2, lens.m_Lens.OrthographicSize, 3);
        Run("pinch 390 960 50 0 690 960 -50 0");
        Assert.Equal(8 / 3f, lens.m_Lens.OrthographicSize, 3);
        Run("pinch 500 960 200 0 580 960 -200 0");
        Assert.Equal(5, lens.m_Lens.OrthographicSize, 3);
    }
}
