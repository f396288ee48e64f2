namespace BraviVel
{
    //void delegate without params
    public delegate void VoidDelegate();
    
    public delegate void StatusChangeHandler(string status);

    //add task event handler
    public delegate void TaskAddedEventHandler();

    /// <summary>
    /// Percent is a whole number, and the type alone does not limit its range.
    /// </summary>
    public delegate void PercentageChangedEventHandler(int Percent);
}
