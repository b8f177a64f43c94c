// Replacement for the metadata of the Digi.Tws client library (no registry serves it): which file an
// entity lives in, and the fixed size of its fields, read from the attributes on the entities.
using System;
using System.Linq.Expressions;
using Flynware.Reflection;

namespace Digi.Tws.Metadata
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TwsFileAttribute : Attribute
    {
        public TwsFileAttribute(int fileNumber) { FileNumber = fileNumber; }

        public int FileNumber { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TwsSizeAttribute : Attribute
    {
        public TwsSizeAttribute(int size) { Size = size; }

        public int Size { get; }
    }

    public sealed class TwsPropertyMetadata
    {
        internal TwsPropertyMetadata(int maxSize) { MaxSize = maxSize; }

        // 0 when the field has no fixed size.
        public int MaxSize { get; }
    }

    public sealed class TwsMetadataManager
    {
        public static readonly TwsMetadataManager Default = new TwsMetadataManager();

        public TwsPropertyMetadata GetPropertyMetadataFor<TEntity, TProperty>(Expression<Func<TEntity, TProperty>> property)
        {
            return GetPropertyMetadata(((MemberExpression)property.Body).Member);
        }

        public TwsPropertyMetadata GetPropertyMetadata(System.Reflection.MemberInfo property)
        {
            return new TwsPropertyMetadata(property.GetCustomAttribute<TwsSizeAttribute>()?.Size ?? 0);
        }

        public int GetFileNumber(Type entityType)
        {
            var file = entityType.GetCustomAttribute<TwsFileAttribute>();
            if (file == null)
                throw new TwsException(entityType.Name + " is bound to no file.");
            return file.FileNumber;
        }
    }

    public enum IntegralEncoding { Binary2ByteUnsigned, BCD2, BCD4 }

    // An SM-120 file, by its number; the code's encoding on the scale goes with it.
    public sealed class TwsEntityMetadata
    {
        internal TwsEntityMetadata(byte fileNumber, IntegralEncoding codeEncoding)
        {
            FileNumber = fileNumber;
            CodeEncoding = codeEncoding;
        }

        public byte FileNumber { get; }
        public IntegralEncoding CodeEncoding { get; }
    }

    public static class Tws120MetadataFactory
    {
        public static TwsEntityMetadata CreateMetadata(byte fileNumber, IntegralEncoding codeEncoding)
        {
            return new TwsEntityMetadata(fileNumber, codeEncoding);
        }
    }
}
