/*
 * Makes the title logo flicker: every 0.1 s a random roll may show one randomly picked child Image
 * for a few hundredths of a second and play one of three glitch sounds, after which all logo
 * images are hidden again. All images start hidden because Init ends with Deactivate.
 */
namespace Braravex.DP {
  using System;
  using Braravex;
  using Braravex.Engine;
  using Braravex.Engine.StateMachine;
  using Braravex.Extensions;
  using Braravex.Unity.Engine.Animation;
  using Braravex.Unity.Engine.Audio;
  using Braravex.Unity.Engine.UI.ViewSystem;
  using UnityEngine;
  using UnityEngine.UI;

  public class PnlTitleGlitch : UIPanel {

    private const float CHECK_INTERVAL = 0.1f; // in sec
    /// <summary>
    /// Compared against NextFloat, so 0.015 is a 1.5% chance per check; at ten checks per second
    /// that averages one glitch about every 6.7 seconds.
    /// </summary>
    private const float ACTIVATION_CHANCE = 0.015f; // in percent

    private static readonly floatRange activationDurationRange = new floatRange(0.015f, 0.06f);

    private System.Random rnd;

    private Image[] imgsLogo;

    private float activationCounter;
    private float activationDuration;
    private float checkIntervalCounter;

    private SoundClip[] glitchSoundClips;

    public override void Init(UIController uiController, bool alwaysVisible) {

      base.Init(uiController, alwaysVisible);

      this.rnd = new System.Random();

      // Passing true includes inactive children, so every Image below the panel can be picked.
      this.imgsLogo = this.transform.GetComponentsInChildren<Image>(true);
      this.glitchSoundClips = new SoundClip[] {
        new SoundClip(SoundResourceLibrary.GLITCH_1),
        new SoundClip(SoundResourceLibrary.GLITCH_2),
        new SoundClip(SoundResourceLibrary.GLITCH_3)
      };

      this.Deactivate();
    }

    public override void Show() {
      base.Show();
    }
    public override void Hide() {
      base.Hide();
    }

    public override void UpdateView() {
      base.UpdateView();

      // Both counters start at zero, so nothing is hidden until the first activation sets a
      // duration.
      if (this.activationCounter < this.activationDuration) {
        this.activationCounter += LorriDex.Engine.CustomTime.DeltaTime;

        if (this.activationCounter > this.activationDuration) {
          this.Deactivate();
        }
      }

      this.checkIntervalCounter += LorriDex.Engine.CustomTime.DeltaTime;

      if (this.checkIntervalCounter > PnlTitleGlitch.CHECK_INTERVAL) {
        this.checkIntervalCounter -= PnlTitleGlitch.CHECK_INTERVAL;

        float rndValue = this.rnd.NextFloat();

        if (rndValue <= PnlTitleGlitch.ACTIVATION_CHANCE) {
          this.Activate();
        }
      }
    }

    /// <summary>
    /// An activation during a running one restarts the timer and may light a second image;
    /// Deactivate later hides all of them together.
    /// </summary>
    public void Activate() {
      this.activationCounter = 0;
      this.activationDuration = PnlTitleGlitch.activationDurationRange.GetRandom(this.rnd);

      Image imgGlitch = this.imgsLogo.Random();
      imgGlitch.enabled = true;

      SoundClip foundClip = this.glitchSoundClips.Random();
      GameController.Self.SoundSystem.Play(foundClip);
    }
    private void Deactivate() {
      foreach (var imgGlitch in this.imgsLogo) {
        imgGlitch.enabled = false;
      }
    }
  }
}
