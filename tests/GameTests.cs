/*
 * End-to-end tests drive the game through the XNA stub: each test opens a Session, queues presses
 * with GamePad.Press and checks the "sound:", "screen:", "rumble:", "marketplace:" and "exit"
 * lines that the game prints. A screen line lists what one frame drew, and Session.Clips turns it
 * into clip numbers whose last entry is treated as the clip on top. Guide.SimulateTrialMode is
 * static and starts true, so a session runs as the trial unless a test clears it.
 */
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void StartUpPlaysWelcomeThenPressAThenIdle()
        {
            using (var session = new Session())
            {
                // The music cue and the clip 45 frame must arrive within Until's limit of 1, clip
                // 54 within 20, and Idle then waits for start-up to settle.
                session.Until(line => line == "sound: Music", 1);
                session.Until(line => line == @"screen: Video\Clip0045 Frame", 1);
                session.Until(line => line.StartsWith(@"screen: Video\Clip0054 Frame"), 20);
                session.Idle();
            }
        }

        [Fact]
        public void FortuneRefusesPressesWhilePlayingAndSlowsDownFastPlayers()
        {
            using (var session = new Session())
            {
                session.Idle();
                GamePad.Press("a");
                Assert.Equal("sound: Click", session.Next("sound:"));
                // The first screen after the click names the fortune as its last clip, and that
                // clip must belong to TrialStandardClips.
                var fortune = Session.Clips(session.Next("screen:")).Last();
                Assert.Contains(fortune, session.List("TrialStandardClips"));

                GamePad.Press("a");
                Assert.Equal("sound: Dong", session.Next("sound:"));
                var from = session.Lines.Count;
                session.Idle();
                // While the fortune plays, a second A gives the Dong cue instead, and every screen
                // line until idle must still contain both the fortune and clip 24, so the press
                // changed nothing on screen.
                Assert.All(
                    session.Lines.Skip(from).Where(line => line.Text.StartsWith("screen:")),
                    line => Assert.Subset(new[] { fortune, 24 }.ToHashSet(), Session.Clips(line.Text).ToHashSet()));

                // Up to ten quick presses are made, looking for a Dong answered by a
                // TrialSlowDownClips clip with TooFastScreen on top; any other answer is followed
                // by Idle before the next try.
                for (var press = 0; press < 10; press++)
                {
                    GamePad.Press("a");
                    if (session.Next("sound:") == "sound: Dong")
                    {
                        var screen = session.Next("screen:");
                        Assert.Contains(Session.Clips(screen).Last(), session.List("TrialSlowDownClips"));
                        Assert.EndsWith("TooFastScreen", screen);
                        return;
                    }
                    session.Idle();
                }
                Assert.Fail("no slow-down clip");
            }
        }

        [Fact]
        public void TrialUpsellReturnsOnBackAndSaysGoodbyeOnStart()
        {
            using (var session = new Session())
            {
                session.Idle();
                GamePad.Press("back");
                // Back from idle puts UpsellMenu over clips 24 and 64, a second Back removes it
                // and a third brings it back; Start then plays clip 49 or 148 before the exit
                // line.
                Assert.Equal(@"screen: Video\Clip0024 Video\Clip0064 Frame UpsellMenu", session.Next("screen:"));
                GamePad.Press("back");
                Assert.DoesNotContain("UpsellMenu", session.Next("screen:"));
                GamePad.Press("back");
                Assert.EndsWith("UpsellMenu", session.Next("screen:"));
                GamePad.Press("start");
                Assert.Contains(Session.Clips(session.Next("screen:")).Last(), new[] { 49, 148 });
                session.Until(line => line == "exit", 15);
            }
        }

        [Fact]
        public void MarketplaceOpensForThePadThatPressedAndPurchaseIsConfirmed()
        {
            using (var session = new Session())
            {
                session.Idle();
                // "2 y" presses Y on pad two, so the marketplace must open for player Two; X on
                // the same pad must do the same.
                GamePad.Press("2 y");
                Assert.Equal("marketplace: Two", session.Next("marketplace:"));
                GamePad.Press("2 x");
                Assert.Equal("marketplace: Two", session.Next("marketplace:"));
                // Clearing the trial flag mid-session must make the next screen show clip 66.
                Guide.SimulateTrialMode = false;
                Assert.Equal(66, Session.Clips(session.Next("screen:")).Last());
            }
        }

        [Fact]
        public void FullVersionTogglesMenuPlaysAllAndSaysGoodbyeOnBack()
        {
            // The flag is cleared before the session starts, so the game runs as the full version
            // from its first frame.
            Guide.SimulateTrialMode = false;
            using (var session = new Session())
            {
                // Start toggles FullMenu off and on over clip 24, and X must bring up a clip with
                // playbackMenu on top.
                session.Until(line => line == @"screen: Video\Clip0024 Frame FullMenu", 30);
                GamePad.Press("start");
                Assert.Equal(@"screen: Video\Clip0024 Frame", session.Next("screen:"));
                GamePad.Press("start");
                Assert.Equal(@"screen: Video\Clip0024 Frame FullMenu", session.Next("screen:"));
                GamePad.Press("x");
                session.Until(line => line.StartsWith(@"screen: Video\Clip") && line.EndsWith("playbackMenu"), 1);
                // Throughout this full-version session, no marketplace line may have appeared.
                Assert.DoesNotContain(session.Lines, line => line.Text.StartsWith("marketplace:"));
                GamePad.Press("back");
                Assert.DoesNotContain("playbackMenu", session.Next("screen:"));
                GamePad.Press("back");
                Assert.Contains(Session.Clips(session.Next("screen:")).Last(), new[] { 49, 148 });
                session.Until(line => line == "exit", 15);
            }
        }

        [Fact]
        public void TimersPlayAmbientSoundsAndIdleVariations()
        {
            using (var session = new Session())
            {
                session.Until(line => line == "sound: Ambient", 25);
                var idleClips = session.List("TrialIdleClips");
                var variation = session.Until(
                    line => line.StartsWith(@"screen: Video\Clip0024 Video\Clip") && idleClips.Contains(Session.Clips(line).Last()),
                    300);
                // The idle variation over clip 24 must not come before tick 3600, which is 60
                // seconds at 60 ticks a second.
                Assert.True(session.Lines[variation].Tick >= 60 * 60);
            }
        }

        [Fact]
        public void LightningRumblesThePadThatPressedAFromSixAndAHalfSeconds()
        {
            using (var session = new Session())
            {
                session.Idle();
                // Presses come from pad two, 1.1 apart by Wait, until one of them starts clip 124;
                // every other attempt is followed by Idle.
                for (var press = 0; press < 400; press++)
                {
                    session.Wait(1.1);
                    GamePad.Press("2 a");
                    var start = session.Until(line => line.StartsWith("screen:"), 1);
                    if (Session.Clips(session.Lines[start].Text).Last() == 124)
                    {
                        var rumble = session.Until(line => line.StartsWith("rumble:"), 10);
                        Assert.Equal("rumble: Two 1 1", session.Lines[rumble].Text);
                        // The rumble must start for player Two at full strength between 390 and
                        // 392 ticks after that screen line, which is six and a half seconds at 60
                        // ticks a second with two ticks of slack.
                        Assert.InRange(session.Lines[rumble].Tick - session.Lines[start].Tick, 390, 392);
                        var stop = session.Until(line => line.StartsWith("rumble:"), 10);
                        Assert.Equal("rumble: Two 0 0", session.Lines[stop].Text);
                        // Lines from the clip's start up to, but not including, the stop line must
                        // contain exactly one ThunderCrack cue.
                        Assert.Single(session.Lines.Skip(start).Take(stop - start), line => line.Text == "sound: ThunderCrack");
                        return;
                    }
                    session.Idle();
                }
                Assert.Fail("clip 124 never came");
            }
        }
    }
}
