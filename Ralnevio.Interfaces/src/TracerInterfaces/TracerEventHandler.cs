namespace Ralnevio.Interfaces.TracerInterfaces
{
    /// <summary>
    /// Обработчик событий трассировки
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void TracerEventHandler(object sender, TracerEventArgs e);
}
