/*
 * Holds a package's revision numbers and hashes and defines equality over them, so tracking
 * entries can be compared or used as keys. Xml and ID take no part in equality.
 */
using System;

public class PackageTracking : IEquatable<PackageTracking>
{
    public string Xml { get; set; }

    public int Revision { get; set; }
    public int TemplateRevision { get; set; }
    public string Hash { get; set; }
    public string Sha256Hash { get; set; }
    public int ID { get; set; }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // An exact runtime type match is required, so an instance of a derived type never equals a
        // base-type instance here.
        if (!this.GetType().Equals(obj.GetType()))
        {
            return false;
        }
        else
        {
            return Equals(obj as PackageTracking);
        }
    }

    public bool Equals(PackageTracking other)
    {
        if (other == null)
        {
            return false;
        }
        // A negative TemplateRevision on this instance drops TemplateRevision from the comparison.
        // For example, -1 against 5 with equal revision and hashes counts as equal.
        if (this.TemplateRevision >= 0)
        {
            // Hashes are compared with string ==, which is ordinal and case-sensitive.
            if (this.Revision == other.Revision && this.TemplateRevision == other.TemplateRevision && this.Hash == other.Hash && this.Sha256Hash == other.Sha256Hash)
            {
                return true;
            }
        }
        else
        {
            if (this.Revision == other.Revision && this.Hash == other.Hash && this.Sha256Hash == other.Sha256Hash)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Built from revision and both hashes only, since TemplateRevision may be left out of the match.
    /// </summary>
    public override int GetHashCode()
    {
        // unchecked lets the multiply-and-add wrap around on overflow instead of throwing.
        unchecked
        {
            int h = 17;
            h = h * 31 + Revision;
            h = h * 31 + (Hash == null ? 0 : Hash.GetHashCode());
            h = h * 31 + (Sha256Hash == null ? 0 : Sha256Hash.GetHashCode());
            return h;
        }
    }
}
