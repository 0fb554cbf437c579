namespace EVLALIX.Library.Enums
{
    /// <summary>
    /// Organization.Type values, stored as a byte.
    /// </summary>
    public static class OrganizationTypes
    {
        public const byte Proizvoditel = 1;
    }
}
