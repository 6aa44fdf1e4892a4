/// How far GUIControl.ResetAndRepair restores the car: each step also does the ones before it
public enum RestorationType {Nothing, Restore, Repair, Reset}
