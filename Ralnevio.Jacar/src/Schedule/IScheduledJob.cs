namespace Ralnevio.Jacar.Schedule
{
    /// <summary>
    /// Обработчик события выполнения задания.
    /// </summary>        
    public delegate void ScheduledJobCallback(object sender, ScheduledJobEventArgs e);
}
