/*
 * Covers the timing pieces: the inventory message fade, a chainer playing fades by id, a yoyo
 * rotation, and the angle, rect, swipe and canvas helpers. Each tween test builds bare GameObjects
 * and passes delta time straight to the update method. The asserted alphas and angles are
 * therefore exact points along each tween rather than frame counts.
 */
using System.Collections.Generic;
using Norvelix.Example;
using Norvelix.Tween;
using Norvelix.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Norvelix.Tests
{
    public class TweenTests : World
    {
        [Fact]
        public void ItemMessageFadesInAndOptionallyOut()
        {
            // The group starts hidden at alpha 0 so the fade-in can be measured.
            var log = new GameObject("Log", typeof(Text), typeof(CanvasGroup)).AddComponent<InventoryLog>();
            log.m_text = log.GetComponent<Text>();
            var group = log.m_canvasGroup = log.GetComponent<CanvasGroup>();
            group.alpha = 0f;

            log.ShowLog("a key");
            Assert.Equal("a key", log.m_text.text);
            // 0.1 s brings alpha to 0.5, and 0.2 s brings it to 1.
            log.UpdateInventoryLog(0.1f);
            Assert.Equal(0.5f, group.alpha, 3);
            log.UpdateInventoryLog(0.1f);
            Assert.Equal(1f, group.alpha, 3);

            // With true the message also fades out. Updates of 0.2, 0.9, 0.5 and 0.4 s leave alpha
            // at 1 after 1.1 s, 0.5 after 1.6 s and 0 after 2.0 s.
            log.ShowLog("a lamp", true);
            log.UpdateInventoryLog(0.2f);
            log.UpdateInventoryLog(0.9f);
            Assert.Equal(1f, group.alpha, 3);
            log.UpdateInventoryLog(0.5f);
            Assert.Equal(0.5f, group.alpha, 3);
            log.UpdateInventoryLog(0.4f);
            Assert.Equal(0f, group.alpha, 3);

            // SetVisible(true) shows it at once: after 0.1 s alpha is 1, where the first fade-in
            // had reached only 0.5.
            log.ShowLog("a lamp", true);
            log.SetVisible(true);
            log.UpdateInventoryLog(0.1f);
            Assert.Equal(1f, group.alpha);
        }

        [Fact]
        public void ChainerPlaysTheFadesOfOneId()
        {
            var go = new GameObject("Entity", typeof(CanvasGroup));
            var group = go.GetComponent<CanvasGroup>();
            var show = go.AddComponent<TweenFade>();
            show.m_tweenData.m_id = "onshow";
            // The group's default alpha is 1, yet halfway through this 1 s fade to 1 it reads 0.5,
            // so with this flag the fade runs from 0.
            show.m_shouldFlipOnStart = true;
            show.m_fadeData = new[] { new FadeData(1f, new TweenData { m_duration = 1f }) };
            var hide = GameScene.Add<TweenFade>("Child", go.transform, typeof(CanvasGroup));
            hide.m_tweenData.m_id = "onhide";
            // Onhide on the child: to 0.5 over 1 s, then to 0 over 1 s after a 1 s delay.
            hide.m_fadeData = new[] {
                new FadeData(0.5f, new TweenData { m_duration = 1f }),
                new FadeData(0f, new TweenData { m_duration = 1f, m_delay = 1f }) };
            // Simultaneous mode; the onhide steps show that the chainer also picks up the child's
            // fade.
            var chainer = new CTweenChainer(TweenerType.Simultaneous).AddTween(go, null, true);

            chainer.PlayTween("onshow");
            Assert.True(chainer.IsPlaying);
            // Onshow moves only the root's group while the child's stays at 1, and the chainer
            // stops playing when the 1 s fade ends.
            chainer.Update(0.5f);
            Assert.Equal(0.5f, group.alpha, 3);
            Assert.Equal(1f, hide.GetComponent<CanvasGroup>().alpha);
            chainer.Update(0.5f);
            Assert.Equal(1f, group.alpha, 3);
            Assert.False(chainer.IsPlaying);

            chainer.PlayTween("onhide");
            var hideGroup = hide.GetComponent<CanvasGroup>();
            // After 1 s the first step has reached 0.5. The next 1.5 s spends 1 s on the delay and
            // half of the second step, halfway from 0.5 to 0, which gives 0.25.
            chainer.Update(1f);
            Assert.Equal(0.5f, hideGroup.alpha, 3);
            chainer.Update(1.5f);
            Assert.Equal(0.25f, hideGroup.alpha, 3);
            // Stop freezes the alpha: a further update leaves it at 0.25.
            chainer.Stop();
            Assert.False(chainer.IsPlaying);
            chainer.Update(1f);
            Assert.Equal(0.25f, hideGroup.alpha, 3);
        }

        [Fact]
        public void RotationYoyoEndsBackAtTheStartAndCallsBackOnce()
        {
            var go = new GameObject("Dial", typeof(RectTransform));
            int calls = 0;
            // Turns to -90 over 1 s linearly, then once back; 0.5 s updates give -45, -90, -45 and
            // 0.
            var tween = new CTweenRotation(go, -90f, 1f, Easing.Linear).SetLoop(1, Loop.Yoyo).SetCompleteCallback(() => calls++).Start();
            var angles = new List<float>();
            for (int i = 0; i < 4; i++) {
                // UpdateTween reports true while running. The fourth update, which lands back at
                // 0, may already return false; the one after must, with the callback run once.
                Assert.True(tween.UpdateTween(0.5f) || i == 3);
                angles.Add(go.transform.localEulerAngles.z);
            }
            Assert.Equal(new[] { -45f, -90f, -45f, 0f }, angles);
            Assert.False(tween.UpdateTween(0.5f));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void AnglesWrapAt360()
        {
            // Each result equals the angle of the direction (x, y) plus the third argument,
            // wrapped into 0..360: -90 + 0 is 270, 0 - 10 is 350, and 0 + 370 is 10.
            Assert.Equal(270f, MathExtensions.AngleBetween(0f, -1f, 0f), 3);
            Assert.Equal(350f, MathExtensions.AngleBetween(1f, 0f, -10f), 3);
            Assert.Equal(10f, MathExtensions.AngleBetween(1f, 0f, 370f), 3);
            // ClampAngle wraps -30 to 330 and 400 to 40, but leaves 360 as it is.
            Assert.Equal(330f, (-30f).ClampAngle(0f, 360f));
            Assert.Equal(40f, 400f.ClampAngle(0f, 360f));
            Assert.Equal(360f, 360f.ClampAngle(0f, 360f));
        }

        [Fact]
        public void RectsIntersectOnlyWhenTheyOverlap()
        {
            var a = (RectTransform)new GameObject("A", typeof(RectTransform)).transform;
            var b = (RectTransform)new GameObject("B", typeof(RectTransform)).transform;
            a.sizeDelta = b.sizeDelta = new Vector2(100, 100);
            // Both rects are 100 square and centred on their positions: A spans -50..50 on each
            // axis, while B spans 50..150 on x and 0..100 on y.
            b.anchoredPosition = new Vector2(100, 50);
            // The offset moves A. With none, the edges only touch at x 50, which is not an
            // intersection; shifted 1 right, A overlaps. Shifted (1, -50), its top touches B's
            // bottom at y 0 and again does not. Shifted (150, 140), A covers 100..200 and 90..190,
            // which overlaps.
            Assert.False(a.Intersects(b, Vector2.zero));
            Assert.True(a.Intersects(b, new Vector2(1, 0)));
            Assert.False(a.Intersects(b, new Vector2(1, -50)));
            Assert.True(a.Intersects(b, new Vector2(150, 140)));
        }

        [Theory]
        [InlineData(30, 5, 0, 1)]
        [InlineData(-30, 5, 0, -1)]
        [InlineData(5, 30, 1, -1)]
        [InlineData(5, -30, 1, 1)]
        public void SwipeAxisAndDirectionFollowTheGrid(float dx, float dy, int axis, int direction)
        {
            // The larger of dx and dy picks the axis, 0 for x and 1 for y. On x the direction has
            // the sign of dx; on y it has the opposite sign of dy.
            var swipe = new SwipeEventData(Vector2.zero, new Vector2(dx, dy));
            Assert.Equal(axis, swipe.Axis);
            Assert.Equal(direction, swipe.Direction);
        }

        [Fact]
        public void ScreenPointsMapIntoTheRootCanvas()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler));
            var rt = (RectTransform)canvas.transform;
            rt.sizeDelta = new Vector2(1920, 1080);
            rt.localScale = new Vector3(0.5f, 0.5f, 1f);
            // The inner panel also has a CanvasScaler, yet the outermost one is returned.
            var inner = GameScene.Make("Panel", canvas.transform, typeof(RectTransform), typeof(CanvasScaler));
            var unit = (RectTransform)GameScene.Make("Unit", inner.transform, typeof(RectTransform)).transform;

            var root = unit.GetRootCanvasScalerRectTransform();
            Assert.Same(rt, root);
            // At scale 0.5 the 1920 by 1080 canvas covers 960 by 540 screen pixels centred at
            // (480, 270). So (480, 270) maps to (0, 0), and (0, 500) maps to ((0 - 480) / 0.5,
            // (500 - 270) / 0.5) = (-960, 460).
            Assert.Equal(new Vector2(0, 0), root.ScreenToAnchoredPos(new Vector2(480, 270)));
            Assert.Equal(new Vector2(-960, 460), root.ScreenToAnchoredPos(new Vector2(0, 500)));
        }
    }
}
