/*
 * Drives the compass screen. It rotates a compass graphic to the bearing published by
 * CompassDisplaySystem, swaps a distance sprite and flashes it when the target is close, and
 * enables the start button only while the player is inside the target area. Init wires every event
 * handler, then calls the handlers once with the system's current values so the view matches
 * before any event arrives. Pressing start begins audio playback through AudioQuestControlSystem.
 * Two optional debug aids are turned on by flags in the runtime context: a value logger polled
 * from UpdateView, and a small map with position markers.
 */
using System;
using System.Collections.Generic;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Engine.Input;
using Braravex.Engine.Map;
using Braravex.Engine.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.DP
{
    public class PnlCompass : UIPanel
    {
        private CompassDisplaySystem compassDisplaySystem;

        private RectTransform pnlCompassObject;
        private RectTransform pnlGPSWarning;
        private Image imgCompassObject;
        private Image imgDistanceIndicator;
        private Button btnStart;

        private ImageColorSetter btnStartImageColorSetter;
        private TextColorSetter  btnStartTextColorSetter;

        private DataLoggerWidget debugWidget;

        /// <summary>
        /// Toggles imgDistanceIndicator on each tick. It runs only while the target distance is
        /// below 0.1, where HandleOnTargetDistanceUpdated resumes it and sets its rate.
        /// </summary>
        private AutoTicker distanceIndicatorFlashTicker;

        /// <summary>
        /// Maps upper distance bounds to indicator sprites. Because the keys are sorted ascending,
        /// HandleOnTargetDistanceUpdated can take the first bound the distance does not exceed, and
        /// the float.MaxValue entry catches every larger distance.
        /// </summary>
        private SortedDictionary<float, Sprite> distanceSprites;

        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);

            // Ticker
            distanceIndicatorFlashTicker = new AutoTicker(300.0, false);
            distanceIndicatorFlashTicker.OnTick += HandleOnDistanceIndicatorFlashTick;

            // UI References
            pnlCompassObject      = FindComponent<RectTransform>("PnlCompassObject");
            imgCompassObject      = pnlCompassObject.FindComponent<Image>("ImgIcon");
            imgDistanceIndicator  = pnlCompassObject.FindComponent<Image>("ImgDistanceIndicator");
            btnStart              = FindComponent<Button>("BtnStart");
            pnlGPSWarning         = FindComponent<RectTransform>("PnlGPSWarning");

            // Action bindings
            btnStart.onClick.AddListener(HandleOnBtnStartPressed);

            // UI Component don't need to be found recursively, since there are no child with these controllers on them
            btnStartImageColorSetter = btnStart.transform.FindComponent<ImageColorSetter>(null);
            btnStartTextColorSetter  = btnStart.transform.FindComponent<TextColorSetter>(null);

            // Systems
            compassDisplaySystem = Main.GetSystem<CompassDisplaySystem>();
            // The handlers are subscribed before distanceSprites exists, which is why
            // HandleOnTargetDistanceUpdated checks it for null.
            compassDisplaySystem.OnTargetBearingUpdated  += HandleOnTargetBearingUpdated;
            compassDisplaySystem.OnTargetDistanceUpdated += HandleOnTargetDistanceUpdated;

            // Distance Sprites
            distanceSprites = new SortedDictionary<float, Sprite>
            {
                { 0.15f               , ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Compass/T_UI_compass_N_1") },
                { 0.5f                , ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Compass/T_UI_compass_N_2") },
                { float.MaxValue      , ResourceManager.Self.Get<Sprite>("Images/Sprites/UI/Compass/T_UI_compass_N_3") }
            };

            // Init state
            HandleOnTargetBearingUpdated(compassDisplaySystem.Bearing);
            // These calls, with the bearing call just above, push the system's current values
            // through the handlers. The compass angle, sprite, flash and button state are then
            // right from the first frame, not only after the next event.
            HandleOnTargetDistanceUpdated(compassDisplaySystem.TargetDistance);
            HandleOnIsInTargetAreaUpdated(compassDisplaySystem.IsInTargetArea);

            // The debug lambdas and map handlers below capture these providers and the context.
            LocationInputProvider locationInputProvider = Main.GetSystem<LocationInputProvider>();
            CompassInputProvider compassInputProvider   = Main.GetSystem<CompassInputProvider>();
            DPRuntimeContext     context                = Main.GetSystem<DPRuntimeContextSystem>().Context;

            // Debug Widget
            RectTransform pnlDataLoggerRoot = FindComponent<RectTransform>("PnlDataLoggerRoot");

            // Map
            RectTransform pnlMapRoot = FindComponent<RectTransform>("PnlMapRoot");

            // UI Reaction
            locationInputProvider.OnIsLocatedChanged += HandleOnIsLocatedUpdated;
            // The target-area handler was already run once above with the current value; this
            // subscription keeps it current afterwards.
            compassDisplaySystem.OnIsInTargetAreaUpdated        += HandleOnIsInTargetAreaUpdated;

            #region Debug Widget

            if (context.DoShowCompassDebugValues)
            {
                pnlDataLoggerRoot.gameObject.SetActive(true);

                // UpdateView evaluates each registered function when it calls debugWidget.Tick.
                // With the flag off, debugWidget stays null and that call is skipped.
                debugWidget = new DataLoggerWidget(pnlDataLoggerRoot);

                debugWidget.Register("TargetPos", () => compassDisplaySystem.Target == null ? "null" : compassDisplaySystem.Target.ToCoordinateString());
                debugWidget.Register("CurrentPos", () => locationInputProvider.CurrentLocation.ToCoordinateString());
                // Converts GetDistanceKm to metres for display, so 0.042 km shows as 42m. It
                // reports "null" while there is no target.
                debugWidget.Register("Distance", () => compassDisplaySystem.Target == null ? "null" : (compassDisplaySystem.Target.GetDistanceKm(locationInputProvider.CurrentLocation) * 1000.0) + "m");
                debugWidget.Register("CompassBearing", () => compassInputProvider.Bearing);
                debugWidget.Register("CombinedBearing", () => compassDisplaySystem.Bearing);
                debugWidget.Register("TargetBearing", () => compassDisplaySystem.PureTargetBearing);
            }
            else
            {
                pnlDataLoggerRoot.gameObject.SetActive(false);
            }

            #endregion

            #region Map Widget

            if (context.DoShowCompassDebugMap)
            {
                pnlMapRoot.gameObject.SetActive(true);

                // The two corners bound the map area. UpdateMarkerLocation places each marker by
                // where a position falls between them.
                GeoPoint northEast = new GeoPoint(8.52326363, 47.39023293);
                GeoPoint southWest = new GeoPoint(8.51963729, 47.38850784);

                GeoPoint braravexLocation = new GeoPoint(8.52106556, 47.3895774);

                RectTransform markerBraravexLocation = pnlMapRoot.FindComponent<RectTransform>("ImgBraravexLocation");
                RectTransform markerNoochLocation  = pnlMapRoot.FindComponent<RectTransform>("ImgNoochLocation");

                RectTransform markerCurrentLocation = pnlMapRoot.FindComponent<RectTransform>("ImgCurrentLocation");
                RectTransform markerTargetLocation  = pnlMapRoot.FindComponent<RectTransform>("ImgTargetLocation");

                // Initialize
                locationInputProvider.OnLocationUpdated += (obj) =>
                {
                    UpdateMarkerLocation(markerCurrentLocation, obj, northEast, southWest);
                };

                compassDisplaySystem.OnTargetPositionUpdated += (obj) =>
                {
                    UpdateMarkerLocation(markerTargetLocation, obj, northEast, southWest);
                };

                UpdateMarkerLocation(markerBraravexLocation, braravexLocation, northEast, southWest);

                compassInputProvider.OnBearingUpdated += (obj) =>
                {
                    // Rotates the current-position marker against the compass bearing, so a
                    // bearing of 90 gives 270 degrees; Wrap keeps the angle within 0 to 360.
                    markerCurrentLocation.localEulerAngles = Vector3.forward * (360.0f - obj).Wrap(0.0f, 360.0f);
                };
            }
            else
            {
                pnlMapRoot.gameObject.SetActive(false);
            }

            #endregion
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void UpdateView()
        {
            base.UpdateView();

            // Update debug values
            if (debugWidget != null)
            {
                debugWidget.Tick();
            }
        }

        /// <summary>
        /// Picks the sprite for the first bound at or above the distance. For example, 0.3 skips
        /// 0.15 and takes the 0.5 sprite, while 0.1 takes the 0.15 sprite.
        /// </summary>
        private void HandleOnTargetDistanceUpdated(float distance)
        {
            if (distanceSprites == null)
            {
                return;
            }

            foreach (var item in distanceSprites)
            {
                if (distance <= item.Key)
                {
                    imgDistanceIndicator.sprite = item.Value;
                    break;
                }
            }

            // Below 0.1 the flash rate value is 50 plus distance times 10000. For example, 0.05
            // gives 550 and 0.0 gives 50, so the value shrinks toward 50 as the target nears.
            if (distance < 0.1f)
            {
                distanceIndicatorFlashTicker.Resume();
                distanceIndicatorFlashTicker.SetTickRate(50.0f + distance * 10000.0f);
            }
            else
            {
                // Leaving the close range stops the flashing and re-enables the image, since a
                // tick may have left it hidden.
                distanceIndicatorFlashTicker.Stop();
                imgDistanceIndicator.enabled = true;
            }
        }

        private void HandleOnTargetBearingUpdated(float bearing)
        {
            // Rotates about the z axis only, so the panel and the icon and indicator found under
            // it turn together in the UI plane.
            pnlCompassObject.localEulerAngles = Vector3.forward * bearing;
        }

        /// <summary>
        /// Besides this panel's icon color and start button, it also sets DPUIController's shared
        /// color state, so entering or leaving the area changes more than this panel.
        /// </summary>
        private void HandleOnIsInTargetAreaUpdated(bool isInTargetArea)
        {
            if (isInTargetArea)
            {
                DPUIController.SetUIColorState(DPUIController.UIColorState.POSITIVE);

                // Update UI
                imgCompassObject.color = Color.green;

                btnStart.interactable = true;

                // The button's image and text setters receive the same named preset so both parts
                // change together.
                btnStartImageColorSetter.SetColor("BUTTON_ENABLED");
                btnStartTextColorSetter.SetColor("BUTTON_ENABLED");
            }
            else
            {
                DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);

                // UI
                imgCompassObject.color = Color.white;

                btnStart.interactable = false;

                btnStartImageColorSetter.SetColor("BUTTON_DISABLED");
                btnStartTextColorSetter.SetColor("BUTTON_DISABLED");
            }
        }

        /// <summary>
        /// Places a marker inside a 500 by 500 local area: longitude between the corners gives x
        /// and latitude gives y. Each fraction is scaled by 500, so a fraction of 0.5 puts the
        /// marker at 250. A null location leaves the marker where it is, and its z is kept.
        /// </summary>
        private void UpdateMarkerLocation(RectTransform marker, GeoPoint location, GeoPoint northEast, GeoPoint southWest)
        {
            if (location == null)
            {
                return;
            }

            // Convert location to 0 <= n <= 1
            floatRange xRange = new floatRange(southWest.LongitudeFloat, northEast.LongitudeFloat);
            floatRange yRange = new floatRange(southWest.LatitudeFloat, northEast.LatitudeFloat);

            float xPercentage = xRange.Percentage(location.LongitudeFloat);
            float yPercentage = yRange.Percentage(location.LatitudeFloat);

            // Convert to positions on the map
            float xOffSet = 500.0f * xPercentage;
            float yOffSet = 500.0f * yPercentage;

            // Set position
            marker.localPosition = new Vector3(xOffSet, yOffSet, marker.localPosition.z);
        }

        private void HandleOnBtnStartPressed()
        {
            // The playback system is looked up on each press rather than stored in Init.
            AudioQuestControlSystem audioQuestControlSystem = Main.GetSystem<AudioQuestControlSystem>();

            // Start playback
            audioQuestControlSystem.StartPlayback();

            // UI
            DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);
        }

        private void HandleOnDistanceIndicatorFlashTick(Ticker ticker)
        {
            // Inverts visibility on each tick, so two ticks make one on-off flash.
            imgDistanceIndicator.enabled = !imgDistanceIndicator.enabled;
        }

        private void HandleOnIsLocatedUpdated(bool isLocated)
        {
            // The GPS warning is visible exactly while the provider reports no location fix.
            pnlGPSWarning.gameObject.SetActive(!isLocated);
        }
    }
}
