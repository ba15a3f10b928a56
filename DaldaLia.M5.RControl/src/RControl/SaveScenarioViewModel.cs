/*
 * Turns a set of selected drawing items into a saved scenario, made of a name, a command the
 * selection shares, an optional function-key shortcut and a confirmation flag. The single-argument
 * constructor combines the selection into one multi-select item and lists that item's valid
 * commands. The other two constructors chain to it, then either attach the scenario list or
 * preselect a command by its property name. SaveScenario checks the inputs, maps the chosen
 * command back to its property name by reflection, gathers the selected item ids by kind and hands
 * the scenario to ScenariosViewModel, while ExecuteCommand runs the chosen command at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.DrawingEditorModule;
using DaldaLia.M5.RcardService.Proxy;


namespace DaldaLia.M5.RControl
{
  public class SaveScenarioViewModel : NotificationObject
  {
    /// <summary>
    /// Key.None stands for no shortcut, followed by F2 through F12; F1 is not offered.
    /// </summary>
    private List<KeyItem> _keyList = new List<KeyItem>
                                       {
                                         new KeyItem(System.Windows.Input.Key.None),
                                         new KeyItem(System.Windows.Input.Key.F2),
                                         new KeyItem(System.Windows.Input.Key.F3),
                                         new KeyItem(System.Windows.Input.Key.F4),
                                         new KeyItem(System.Windows.Input.Key.F5),
                                         new KeyItem(System.Windows.Input.Key.F6),
                                         new KeyItem(System.Windows.Input.Key.F7),
                                         new KeyItem(System.Windows.Input.Key.F8),
                                         new KeyItem(System.Windows.Input.Key.F9),
                                         new KeyItem(System.Windows.Input.Key.F10),
                                         new KeyItem(System.Windows.Input.Key.F11),
                                         new KeyItem(System.Windows.Input.Key.F12)
                                       };

    public class KeyItem
    {
      public System.Windows.Input.Key Key { get; private set; }

      public KeyItem(System.Windows.Input.Key key)
      {
        Key = key;
      }

      public override String ToString()
      {
        // Function keys display their enum name, for example "F5", while Key.None displays "# "
        // followed by localized text 10465.
        return Key != System.Windows.Input.Key.None ? Enum.GetName(typeof (System.Windows.Input.Key), Key) : "# " + RcontrolViewModel.LanguageService.GetText(10465);
      }
    }

    public class CommandItem
    {
      public AggregatedDelegateCommand Cmd { get; private set; }

      public CommandItem(AggregatedDelegateCommand agr)
      {
        Cmd = agr;
      }

      public override String ToString()
      {
        if (Cmd == null)
          return "null";

        // Look for tag on the command, if found use the parameters
        dynamic boolProperty = null;
        // The Tag is held as dynamic so that either property model type can be read through the
        // same Comment and Description members; any other Tag type yields "?".
        if (Cmd.Tag is BoolPropertyModel)
          boolProperty = Cmd.Tag as BoolPropertyModel;
        else if (Cmd.Tag is BoolWithTimeSpanPropertyModel)
          boolProperty = Cmd.Tag as BoolWithTimeSpanPropertyModel;

        if (boolProperty == null)
          return "?";

        // A text id of 0 becomes the marker "0", which the checks below treat as having no text.
        string commentText = boolProperty.Comment == 0
          ? "0"
          : RcontrolViewModel.LanguageService.GetText(boolProperty.Comment);

        string name = boolProperty == null || boolProperty.Description == 0 
          ? "0" 
          : RcontrolViewModel.LanguageService.GetText(boolProperty.Description);

        // With a comment present the result is the name with its first letter upper-cased, then ",
        // " and the comment, so "arm" with comment "zone 2" gives "Arm, zone 2"; with only a name
        // it is just "Arm".
        if (!commentText.Equals("0"))
          return name.Substring(0, 1).ToUpper() + name.Substring(1) + ", " + commentText;
        else if (!name.Equals("0"))
          return name.Substring(0, 1).ToUpper() + name.Substring(1);
        else
          return "?";
      }
    }

    public ScenariosViewModel ScenariosViewModel
    {
      get { return _scenariosViewModel; }

    }


    
    public RcontrolViewModel Rvm { get; private set; }
    public string Name { get; set; }
    public ReadOnlyCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> SelectedObjects { get; private set; }

    public List<KeyItem> ShortcutKeys
    {
      get
      {
        return _keyList;
      }

      set
      {
        // List.Equals compares references, so assigning the same list instance raises no change
        // notification.
        if (value.Equals(_keyList))
          return;

        _keyList = value;
        RaisePropertyChanged(() => ShortcutKeys);
      }
    }
    public CommandItem SelectedCommand { get; set; }
    public KeyItem SelectedShortcutKey { get; set; }
    public bool ShowConfirmation { get; set; }
    public bool InExecutionMode { get; set; }
    public bool EnableCommandSelection { get; set; }

    public List<CommandItem> Commands { get; set; }

    private readonly ScenariosViewModel _scenariosViewModel;
    private readonly IDrawingItemViewModel<DrawingItemModel,AbstractUnitStatus> _multiselectItem;

    /// <summary>
    /// Save path: builds the command list through the selection constructor, then turns execution
    /// mode off and keeps the scenario list that SaveScenario checks and adds to.
    /// </summary>
    public SaveScenarioViewModel(IList<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> selectedObjects, ScenariosViewModel scenariosViewModel, RcontrolViewModel rvm)
      : this(selectedObjects)
    {
      InExecutionMode = false;

      _scenariosViewModel = scenariosViewModel;
      Rvm = rvm;
      
    }

    /// <summary>
    /// Reads the property named commandName from the multi-select item by reflection and selects
    /// the Commands entry wrapping that same command instance, with command selection turned off.
    /// </summary>
    public SaveScenarioViewModel(IList<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> selectedObjects, String commandName)
      :this(selectedObjects)
    {
      EnableCommandSelection = false;

      if (_multiselectItem == null)
        return;

      var cmd = _multiselectItem.GetType().GetProperty(commandName).GetValue(_multiselectItem,null) as AggregatedDelegateCommand;

      SelectedCommand = Commands.Find(x => x.Cmd == cmd);

    }

    /// <summary>
    /// Starts in execution mode with command selection on; if no multi-select item can be created
    /// or the selection is empty, it returns early and leaves SelectedObjects and Commands unset.
    /// </summary>
    public SaveScenarioViewModel(IList<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>> selectedObjects)
    {
      InExecutionMode = true;
      EnableCommandSelection = true;

      _multiselectItem = CommandsView.CreateMultiSelectItem(new ObservableCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>>(selectedObjects), RcontrolViewModel.GetUnitStatuses());

      if (_multiselectItem == null)
        return;

      if (selectedObjects == null || selectedObjects.Count == 0)
        return;

      SelectedObjects = new ReadOnlyCollection<IDrawingItemViewModel<DrawingItemModel, AbstractUnitStatus>>(selectedObjects);

      // Each valid command is wrapped for display and sorted by its ToString text, so the list
      // follows the localized descriptions alphabetically.
      Commands =
        _multiselectItem.ValidCommands().Select(validCommand => new CommandItem((AggregatedDelegateCommand) validCommand))
          .OrderBy(x => x.ToString())
          .ToList();

    }

    /// <summary>
    /// Returns false without saving for a blank or whitespace name, a missing key choice, a
    /// shortcut clash or a missing command; otherwise adds the scenario and returns true.
    /// </summary>
    internal bool SaveScenario()
    {
      if (String.IsNullOrEmpty(Name) || Name.Trim().Length == 0)
        return false;
      if (SelectedShortcutKey == null)
        return false;
      // Only scenarios with the same server location, system name and user are compared, and
      // Key.None never clashes, so any number of scenarios may have no shortcut.
      if (_scenariosViewModel.Scenarios.Where(x => x.ServerLocation.Equals(ServerInfo.RaServerLocation) && x.SystemName.Equals(ServerInfo.SystemName) && x.UserName.Equals(ServerInfo.UserName)).Any(scenario => SelectedShortcutKey.Key != System.Windows.Input.Key.None && scenario.ShortcutKey == SelectedShortcutKey.Key))
        return false;
      if (SelectedCommand == null)
        return false;

      // A new GUID identifies the scenario, and the command is stored by its property name rather
      // than as an object.
      var scenario = new Scenario {Name = Name, Guid = Guid.NewGuid().ToString(), CommandName = GetCommandName(), ShortcutKey = SelectedShortcutKey.Key, ShowConfirmation = ShowConfirmation, SystemName = ServerInfo.SystemName, UserName = ServerInfo.UserName, ServerLocation = ServerInfo.RaServerLocation};

      // Each selected item's id goes into the list matching its view-model type; items of any
      // other type contribute no id.
      foreach (var area in SelectedObjects.Where(area => area is InteractiveDrawingAlarmAreaViewModel))
        scenario.AlarmAreaIds.Add(area.DrawingItem.Id);

      foreach (var section in SelectedObjects.Where(section => section is InteractiveDrawingAlarmSectionViewModel))
        scenario.AlarmSectionIds.Add(section.DrawingItem.Id);

      foreach (var door in SelectedObjects.Where(door => door is InteractiveDrawingDoorViewModel))
        scenario.DoorIds.Add(door.DrawingItem.Id);

      foreach (var attendanceArea in SelectedObjects.Where(attendanceArea => attendanceArea is InteractiveDrawingAttendanceAreaViewModel))
        scenario.AttendanceAreaIds.Add(attendanceArea.DrawingItem.Id);

      _scenariosViewModel.AddScenario(scenario);

      return true;
    }

    

    
    /// <summary>
    /// Walks the multi-select item's properties by reflection and returns the name of the first one
    /// whose value is the very command instance in SelectedCommand, compared by reference; an
    /// exception is thrown when none matches.
    /// </summary>
    private string GetCommandName()
    {
      foreach(var prop in _multiselectItem.GetType().GetProperties().Select(prop => new {prop, commandItem= SelectedCommand }).Where(a => a.commandItem != null && a.prop.GetValue(_multiselectItem,null) == a.commandItem.Cmd).Select(a => a.prop))
      {
        return prop.Name;
      }

      throw new Exception("Selected command not found on the object");
    }

    public void ExecuteCommand()
    {
      // The command is cast to DelegateCommand to call its parameterless Execute; with no command
      // chosen nothing runs.
      if (SelectedCommand != null)
        ((DelegateCommand)SelectedCommand.Cmd).Execute();
    }

  }
}
