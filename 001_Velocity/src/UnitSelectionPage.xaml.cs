using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velocity
{
  /// <summary>
  /// Page instantiates itself displaying Properties entries. Entries are labeled from 0 to # - 1.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class UnitSelectionPage : ContentPage
  {
    public IList<UnitEntry> Units { get; private set; }
    private UnitManager manager;
    private string property = "";

    /// <summary>
    /// Creates a unit selection page.
    /// </summary>
    /// <param name="um">The unit manager to use.</param>
    /// <param name="p">The preferences property key for storing selected unit (typically the unit category, i.e "distance", "speed", etc).</param>
    /// <param name="id">Locale ID that specifies the page title string to use (i.e. DISTANCE_UNIT_TITLE = "Distance", etc).</param>
    public UnitSelectionPage(UnitManager um, string p, Locale.STRINGID id)
    {
      Debugging.Entry();
      manager = um;
      property = p;
      InitializeComponent();
      Title = Locale.GetString(id);


      // Create entries to bind to the list view
      Units = new List<UnitEntry>();
      foreach (UnitManager.UnitEntry entry in manager.UnitList)
      {
        // Row order follows manager.UnitList, and the position of the chosen row is what gets
        // stored, so the two lists must stay in the same order.
        Units.Add(new UnitEntry { Name = Locale.GetString(entry.Name) });
      }

      // Units is a plain list with no change notification, so it is filled before the context is
      // set and the binding reads it complete.
      BindingContext = this;
      Debugging.Exit();
    }

    /// <summary>
    /// Called when selecting from ListView, saves the selected value and returns to navigation page.
    /// </summary>
    void OnListViewItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
      Debugging.Entry();
      Debugging.Out("Selected: " + e.SelectedItem.ToString());
      // Save off new setting
      Application.Current.Properties[property] = e.SelectedItemIndex;
      

      // SaveProperties reads both the "distance" and "time" entries as int, so both keys must
      // already exist in Properties.
      Utilities.SaveProperties();

      // Close page
      ClosePage();
      Debugging.Exit();
    }

    /// <summary>
    /// Close the current content page we are in, returning to the main session information.
    /// </summary>
    private void ClosePage()
    {
      Debugging.Entry();
      // Close the page
      Application.Current.MainPage.Navigation.PopAsync(false);
      Debugging.Exit();
    }

    /// <summary>
    /// Utility to add units entries.
    /// </summary>
    public class UnitEntry
    {
      public string Name { get; set; }
    }
  }
}
