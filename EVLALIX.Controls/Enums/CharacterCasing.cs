namespace EVLALIX.Controls.Enums
{
    /// <summary>
    /// Default is zero, so an unset field means the Default casing.
    /// </summary>
    public enum CharacterCasing
    {
        Default,
        Lower,
        Upper,
        /// <summary>
        /// Первая буква в верхнем регистре остальные в нижнем.
        /// </summary>
        FirstUpperOthersLower
    }
}
