namespace Ralnevio.Models.UIModels
{
    /// <summary>
    /// Countries a contact's phone may belong to; None means no country is chosen.
    /// </summary>
    public enum States
    {
        None,
        Russia,
        Kazahstan,
        Ukraine,
        Belarus,
        Kyrigzstan,
        Armenia,
        Azerbaijan,
        Turkmenistan,
        Uzbekistan,
        Tadjikistan,
        Moldova,
        Georgia,
        Latvia,
        Lithuania,
        Estonia
    }
}
