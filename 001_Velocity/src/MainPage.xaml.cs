/*
 * Shows the device's current speed in the user's chosen distance and time units, with fixed
 * reference readings in mph and km/h. When the page appears, a background loop keeps asking the
 * platform for fresh GPS fixes. Meanwhile a one-shot timer reads the last known location on the
 * main thread and keeps a short history of readings. It shows the GPS-reported speed, or, after
 * too many readings without one, a speed computed from the oldest and newest stored positions.
 * When the page disappears, the timer stops and a shared cancellation token ends the loop. Font
 * size follows the page height and is reapplied when the orientation changes.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Velocity;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Timers;

namespace Velocity {
  [DesignTimeVisible(false)]
  public partial class MainPage : ContentPage {
    /// <summary>
    /// Number of text lines the font calculation assumes will fit in two thirds of the page height.
    /// </summary>
    private const int MAX_LINES = 8;

    private System.Timers.Timer timerInfoUpdate;
    private CancellationTokenSource cts;

    /// <summary>
    /// Counts consecutive fixes that carry no GPS speed; it is reset to zero whenever a fix has
    /// one.
    /// </summary>
    private int attemptsSpeedNull = 0;
    /// <summary>
    /// Once set, this stays set for the life of this page instance, so every later fix uses
    /// CalculateSpeed.
    /// </summary>
    private bool useCalculatedSpeed = false;

    private UnitManager.UnitEntry entryDistance;
    private UnitManager.UnitEntry entryTime;

    private double widthPage = 0;
    private double heightPage = 0;
    private double fontSize = 0;

    /// <summary>
    /// Newest-first history of readings, capped at Constants.COUNT_SPEED_SAMPLES entries.
    /// </summary>
    private List<Location> listLocation = new List<Location>();

    public MainPage() {
      Debugging.Entry();

      Utilities.InitPlatformSpecificPageSettings(this);

      InitializeComponent();

      speedlabel.Text = Locale.GetString(Locale.STRINGID.MSG_VROOM);

      // This uses the display height in device-independent units; OnSizeAllocated later
      // recalculates it from the page's actual height.
      CalcBestFont(DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density);
      UpdateFontSize();

      Globals.AdmobView = InitAdSpace();
      overlord.Children.Add(Globals.AdmobView);

      MenuBar menu = new MenuBar();
      // Inserted at index 0 so the menu sits above the content that was already added.
      overlord.Children.Insert(0, menu);

      InitTimer();

      Debugging.Exit();
    }

    private AdmobControl InitAdSpace() {
      Debugging.Entry();

      AdmobControl result = new AdmobControl();
      result.AdUnitId = (DeviceInfo.Platform.ToString() == "Android") ?
        "ca-app-pub-0000000000000000/1111111111" :
        "ca-app-pub-0000000000000000/2222222222";

      Debugging.Exit();

      return result;
    }

    private void InitTimer() {
      timerInfoUpdate = new System.Timers.Timer(Constants.TIMER_INFOUPDATE_MS);
      // Each tick fires once and OnTimerEvent restarts the timer, so ticks never overlap while an
      // update is still awaiting a location.
      timerInfoUpdate.AutoReset = false;
      timerInfoUpdate.Elapsed += OnTimerEvent;
    }

    protected override void OnAppearing() {
      Debugging.Entry();
      base.OnAppearing();

      // Start tracking
      listLocation.Clear();
      // A fresh source is created on every appearance because a cancelled one stays cancelled; the
      // previous loop keeps its old token and exits.
      cts = new CancellationTokenSource();
      // The loop only keeps the platform fetching fresh fixes; the timer reads the results through
      // GetLastKnownLocationAsync.
      ThreadPool.QueueUserWorkItem(new WaitCallback(ReadGPSThreadAsync), cts.Token);
      timerInfoUpdate.Start();

      Debugging.Exit();
    }

    protected override void OnDisappearing() {
      Debugging.Entry();
      base.OnDisappearing();

      timerInfoUpdate.Stop();
      cts.Cancel();

      Debugging.Exit();
    }

    private void OnTimerEvent(Object source, ElapsedEventArgs e) {
      Device.BeginInvokeOnMainThread(async () => {
        // Units are re-read on every tick, so a change of selection shows within one update.
        entryDistance = Globals.DistanceUnits.UnitList[Globals.DistanceUnitsIndex];
        entryTime = Globals.TimeUnits.UnitList[Globals.TimeUnitsIndex];

        unitsdistance.Text = Locale.GetString(entryDistance.Name);
        unitsper.Text = Locale.GetString(Locale.STRINGID.UNIT_PER);
        unitstime.Text = Locale.GetString(entryTime.Name);

        Location location = await RetrieveLocationAsync();
        if (location != null) {
          // Adding the latest reading to Collection
          listLocation.Insert(0, location);
          // A new reading is inserted at the front, then the oldest is trimmed: with a cap of 5, a
          // sixth reading makes the count 6 and index 5 is removed.
          if (listLocation.Count > Constants.COUNT_SPEED_SAMPLES) {
            listLocation.RemoveAt(Constants.COUNT_SPEED_SAMPLES);
          }

          if (useCalculatedSpeed) {
            double fSpeed = CalculateSpeed();
            Debugging.Out("Manually calculating speed. Speed = " + fSpeed.ToString());
            DisplaySpeed(fSpeed);
          } else {
            Debugging.Out((
              "Attempt to use GPS speed. " +
              "Latitude: " + location.Latitude.ToString() + " " +
              "Longitude: " + location.Longitude.ToString() + " " +
              "Speed: " + location.Speed.ToString() + " " +
              "Timestamp: " + location.Timestamp.ToString()));
            // A missing GPS speed displays as 0 while counting toward the switch; with
            // COUNT_SPEED_TIMEOUT at 3, the fourth consecutive missing speed switches to
            // calculated speed.
            DisplaySpeed(location.Speed.GetValueOrDefault());
            if (location.Speed == null) {
              attemptsSpeedNull++;
              if (attemptsSpeedNull > Constants.COUNT_SPEED_TIMEOUT) {
                useCalculatedSpeed = true;
              }
            } else {
              attemptsSpeedNull = 0;
            }
          }
        }

        // Restarting here, after the await, makes the period one second plus the time the update
        // took, never a fixed one-second beat; a page that has disappeared meanwhile stays stopped.
        if (!cts.IsCancellationRequested) {
          timerInfoUpdate.Start();
        }
      });
    }

    private void UpdateReferenceSpeed(double speed) {
      // The mph figure uses entry 0 of both unit lists and the km/h figure uses entry 1 of the
      // distance list, so reordering those lists changes these labels.
      double mph = Globals.DistanceUnits.UnitList[0].ConvertValue * Globals.TimeUnits.UnitList[0].ConvertValue * speed;
      double kph = Globals.DistanceUnits.UnitList[1].ConvertValue * Globals.TimeUnits.UnitList[0].ConvertValue * speed;

      this.mph.Text = $"{mph:0.0} " + Locale.GetString(Locale.STRINGID.UNIT_MPH);
      this.kph.Text = $"{kph:0.0} " + Locale.GetString(Locale.STRINGID.UNIT_KPH);
    }

    private void DisplaySpeed(double speed) {
      // NaN shows as 0 rather than as text in the label.
      speed = (double.IsNaN(speed)) ? 0 : speed;

      // Multiplying by both conversion factors turns metres per second into the selected units.
      double fDistanceTime = speed * entryDistance.ConvertValue * entryTime.ConvertValue;
      string sFormat = UnitManager.GetFormat(entryDistance.Significance, entryTime.Significance);
      this.speedlabel.Text = string.Format(sFormat, fDistanceTime);

      UpdateReferenceSpeed(speed);
    }

    private double CalculateSpeed() {
      double speed = 0;
      // Fewer than three samples gives 0. Otherwise the result averages over the whole history:
      // for example, 100 m between the oldest and newest reading, 10 s apart, gives 10.
      if (listLocation.Count > 2) {
        Location current = listLocation[0];
        Location oldest = listLocation[listLocation.Count - 1];

        // The distance is returned in kilometres and converted to metres, so the result is in
        // metres per second, like the GPS speed.
        double distance = current.CalculateDistance(oldest, DistanceUnits.Kilometers) * 1000;

        TimeSpan timespan = current.Timestamp - oldest.Timestamp;
        speed = distance / timespan.TotalSeconds;
      }

      return speed;
    }

    private async System.Threading.Tasks.Task<Location> RetrieveLocationAsync() {
      Location location = null;

      try {
        // Without permission this returns null, and the tick only restarts the timer.
        if (Globals.HasLocationPermission) {
          location = await Geolocation.GetLastKnownLocationAsync();
        }
      } catch (FeatureNotSupportedException featureNotSupportedException) {
        // Handle not supported on device exception
        Debugging.Out(featureNotSupportedException.ToString());
      } catch (FeatureNotEnabledException featureNotEnabledException) {
        // Handle not enabled on device exception
        Debugging.Out(featureNotEnabledException.ToString());
      } catch (PermissionException permissionException) {
        // Handle permission exception
        Debugging.Out(permissionException.ToString());
      } catch (Exception ex) {
        // Unable to get location
        Debugging.Out(ex.ToString());
      }

      return location;
    }

    /// <summary>
    /// Runs until the token passed through QueueUserWorkItem is cancelled; each pass awaits a
    /// best-accuracy fix and discards the result.
    /// </summary>
    private static async void ReadGPSThreadAsync(Object obj) {
      Debugging.Entry();

      CancellationToken token = (CancellationToken) obj;

      while (!token.IsCancellationRequested) {
        if (Globals.HasLocationPermission) {
          try {
            await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best));
          } catch (Exception ex) {
            // Location turned off or no fix: nothing awaits this method, so the loop keeps asking.
            Debugging.Out(ex.ToString());
          }
        }
      }

      Debugging.Exit();
    }

    protected override bool OnBackButtonPressed() {
      Debugging.Entry();

      // The application is closed through the device library before the base back-button handling
      // runs.
      App.DeviceLibrary.CloseApplication();

      Debugging.Exit();

      return base.OnBackButtonPressed();
    }

    public void Refresh() {
      Debugging.Entry();

      // The page is replaced by inserting a new MainPage beneath it and then popping this one
      // without animation; the new instance re-reads the locale strings and starts with fresh
      // state.
      Application.Current.MainPage.Navigation.InsertPageBefore(new MainPage(), this);
      Application.Current.MainPage.Navigation.PopAsync(false);

      Debugging.Exit();
    }

    protected override void OnSizeAllocated(double width, double height) {
      Debugging.Entry();
      base.OnSizeAllocated(width, height);

      // This is for unknown reasons. We need this to fine tune the size
      CalcBestFont(height);

      bool bChangedRotation = false;
      // The first allocation only records the size; any later allocation with a different size is
      // treated as a rotation.
      if (widthPage != 0 || heightPage != 0) {
        if (widthPage != width || heightPage != height) {
          Debugging.Out("Change orientation.");
          bChangedRotation = true;
        }
      }

      widthPage = width;
      heightPage = height;

      if (bChangedRotation) {
        UpdateFontSize();
        InvalidateMeasure();
        ForceLayout();
      }

      Debugging.Exit();
    }

    private void CalcBestFont(double height) {
      // For example, a height of 720 gives 720 × 2/3 / 8 = 60.
      fontSize = height * (2.0 / 3.0) / MAX_LINES;
      Debugging.Out("Best font size: " + fontSize.ToString());
    }

    private void UpdateFontSize() {
      speedlabel.FontSize = fontSize;
      unitsdistance.FontSize = fontSize;
      unitsper.FontSize = fontSize;
      unitstime.FontSize = fontSize;
    }
  }
}
