using System;

namespace Norvirex.DataControl
{
    public interface IBrJsonObject
    {
        BrJsonObject toJsonObject();
    }

    public interface IBrJsonArray
    {
        BrJsonArray toJsonObject();
    }

    public interface IBrDeepCopyProcessor
    {
        T DeepCopyProcess<T>(T origin);
    }

    /// <summary>
    /// The match test that BrUtility.findAll applies to each item.
    /// </summary>
    public interface IBrFindAllChecker<T>
    {
        bool equal(T item2);
    }

    public interface IBrNameBdiType<T>
    {
        T getType();
    }

    /// <summary>
    /// T is the return type of setQuality, so an implementation can return itself for chained calls.
    /// </summary>
    public interface IBrBaQuality<T>
    {
        BrVcardQualityType getQuality(BrVcardQualityType defaultQualityType);
        T setQuality(BrVcardQualityType qualityType);
    }

    /// <summary>
    /// The XML schema type of a Serio setting's value, such as "xs:string".
    /// </summary>
    public interface IBrSerioDataTypesBase
    {
        string getDataType();
    }
}
