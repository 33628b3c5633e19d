namespace LicenseTool.Api
{
    /// <summary>
    /// A computer's fingerprint: Id names it (machine or file name), Value is its content.
    /// </summary>
    internal class Fingerprint : LicenseValue
    {
        public Fingerprint(string id, string content) : base(content)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
