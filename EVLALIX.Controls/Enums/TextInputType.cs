namespace EVLALIX.Controls.Enums
{
    /// <summary>
    /// Языки для ввода.
    /// </summary>
    public enum TextInputType
    {
        /// <summary>
        /// Declaration order sets values: Latin is 0 and Cyrillic is 1.
        /// </summary>
        Latin,
        Cyrillic
    }
}
