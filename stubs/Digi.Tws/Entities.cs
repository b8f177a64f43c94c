// Replacement for the entities of the Digi.Tws client library (no registry serves it): written from
// this project's callers, with only the members they use. [TwsFile] binds each entity to its scale file,
// [TwsSize] gives a field's fixed size in the record.
using System;
using Digi.Tws.Metadata;
using Digi.Tws.Protocol;
using Flynware;

namespace Digi.Tws.Entities
{
    public abstract class TwsEntity
    {
        internal int EffectiveRecordSize;

        public abstract int GetCode();

        public void SetEffectiveRecordSize(TwsMetadataManager metadataManager)
        {
            EffectiveRecordSize = TwsRecord.Encode(this, metadataManager).Length;
        }
    }

    public abstract class TwsCodedEntity : TwsEntity
    {
        public int Code { get; set; }

        public override int GetCode() { return Code; }
    }

    // An SM-120 record: its CSV text, in the file that its TwsEntityMetadata names.
    public sealed class Tws120Entity : TwsCodedEntity
    {
        public byte[] CsvData { get; set; }

        public void SetEffectiveRecordSize(TwsEntityMetadata metadata)
        {
            EffectiveRecordSize = CsvData?.Length ?? 0;
        }
    }

    [TwsFile(37)]
    public class TwsPlu : TwsCodedEntity
    {
        [TwsSize(100)] public string Name { get; set; }
        public int UnitPrice { get; set; }
        public TwsQuantitySymbol QuantitySymbol { get; set; }
        public int SellByDays { get; set; }
        public int UseByDays { get; set; }
        public int PackedDays { get; set; }
        public TwsPluNormalFlags1 NormalFlags1 { get; set; }
        public int StructureFlags { get; set; }
        public int GroupCode { get; set; }
        public int TareValue { get; set; }
        public int Quantity { get; set; }
        public long BarCodeData { get; set; }
        public TwsEan13BarCodeType BarCodeFormat { get; set; }
        public TwsLabelFormat Label1Format { get; set; }
        public string Ingredient { get; set; }
        public int TaxCode { get; set; }
        public int NutritionProtein { get; set; }
        public int NutritionProteinDecimalPlace { get; set; }
        public int NutritionSodium { get; set; }
        public int NutritionSodiumDecimalPlace { get; set; }
        public int NutritionTotalFat { get; set; }
        public int NutritionTotalFatDecimalPlace { get; set; }
        public int NutritionSaturatedFat { get; set; }
        public int NutritionSaturatedFatDecimalPlace { get; set; }
        public int NutritionCarbohydrate { get; set; }
        public int NutritionCarbohydrateDecimalPlace { get; set; }
        public int NutritionSugars { get; set; }
        public int NutritionSugarsDecimalPlace { get; set; }
        public int Text3CodeUpTo99999999 { get; set; }
        public int StorageTemperature1 { get; set; }
        public int StorageTemperature2 { get; set; }
        public TwsTraceabilityMode TraceabilityMode { get; set; }
        public DateTime DiscountStartDate { get; set; }
        public TimeSpan DiscountStartTime { get; set; }
        public DateTime DiscountEndDate { get; set; }
        public TimeSpan DiscountEndTime { get; set; }
        public int DiscountDayOfWeek { get; set; }
        public TwsMarkdownType DiscountMarkdownType { get; set; }
        public TwsDiscountType DiscountType { get; set; }
        public int DiscountFirstLimit { get; set; }
        public int DiscountSecondLimit { get; set; }
        public int DiscountWithinFirstLimit { get; set; }
        public int DiscountWithinSecondLimit { get; set; }

        // Marks the optional parts that the record carries: 1 ingredient, 2 discount, 4 traceability.
        public void SynchronizeStructureFlagsWithProperties(ScaleType scaleType)
        {
            StructureFlags = (Ingredient.IsNullOrEmpty() ? 0 : 1) | (DiscountDayOfWeek == 0 ? 0 : 2)
                             | (TraceabilityMode == TwsTraceabilityMode.ManualMode ? 0 : 4);
        }
    }

    [TwsFile(81)]
    public class TwsWeighing : TwsCodedEntity
    {
        public int PluCode { get; set; }
        public int Weight { get; set; }
        public int Quantity { get; set; }
        public int UnitPrice { get; set; }
        public string ItemName { get; set; }
        public int TaxRate { get; set; }
        public int Flags { get; set; }
        public TwsMarkdownType MarkdownType { get; set; }
        public int UnitPriceAfterDiscount { get; set; }
        public int TotalReceiptCode { get; set; }
        public int ItemReceiptCode { get; set; }
        [TwsSize(7)] public byte[] BarCodeData { get; set; }
    }

    // A PC scale's weighing: its code starts with the receipt's number.
    public sealed class TwsPCWeighing : TwsWeighing
    {
        public int ItemCode { get; set; }
        public int PriceAfterUnitPriceOverride { get; set; }
        public int ActualPrice { get; set; }
    }

    [TwsFile(82)]
    public class TwsReceipt : TwsCodedEntity
    {
        public int Flags { get; set; }
        [TwsSize(7)] public byte[] TotalBarCodeData { get; set; }
        public DateTime TotalRealTimeDate { get; set; }
        public TimeSpan TotalRealTimeTime { get; set; }
        public int TotalNet { get; set; }
        public int TotalDiscount { get; set; }
        public string TotalClerkName { get; set; }
    }

    public sealed class TwsPCReceipt : TwsReceipt { }

    [TwsFile(68)]
    public sealed class TwsClerk : TwsCodedEntity
    {
        public string Name { get; set; }
        public int Password { get; set; }
    }

    [TwsFile(65)]
    public sealed class TwsPresetKey : TwsCodedEntity
    {
        public TwsPresetKeyType KeyType { get; set; }
        public int SwitchNumber { get; set; }
        public string Name { get; set; }
    }

    [TwsFile(65)]
    public sealed class TwsPCPresetKey : TwsCodedEntity
    {
        public TwsPCPresetKeyType KeyType { get; set; }
        public int SwitchNumber { get; set; }
        public string Name { get; set; }
    }

    [TwsFile(32)]
    public sealed class TwsDepartment : TwsCodedEntity
    {
        public string Name { get; set; }
    }

    [TwsFile(35)]
    public sealed class TwsPluGroup : TwsCodedEntity
    {
        public string Name { get; set; }
        public int DepartmentCode { get; set; }
    }

    [TwsFile(55)]
    public sealed class TwsImage : TwsCodedEntity
    {
        public int Stride { get; set; }
        public byte[] Data { get; set; }
    }

    [TwsFile(56)]
    public sealed class TwsText : TwsCodedEntity
    {
        public string Description { get; set; }
        public int Label { get; set; }
    }

    [TwsFile(61)]
    public sealed class TwsShop : TwsCodedEntity
    {
        public string Name { get; set; }
        public int Label { get; set; }
    }

    [TwsFile(74)]
    public sealed class TwsTax : TwsCodedEntity
    {
        public int Rate { get; set; }
    }

    [TwsFile(85)]
    public sealed class TwsCountry : TwsCodedEntity
    {
        public string Name { get; set; }
    }

    [TwsFile(87)]
    public sealed class TwsLot : TwsCodedEntity
    {
        public string LotNumber { get; set; }
        public int OriginCountryCode { get; set; }
        public int CategoryCode { get; set; }
    }

    [TwsFile(17)]
    public sealed class TwsCategory : TwsCodedEntity
    {
        public string Name { get; set; }
    }

    // A PC scale's second PLU record (its images), beside the PLU of the same code.
    [TwsFile(38)]
    public sealed class TwsPCPlu2 : TwsCodedEntity
    {
        public int Image1Code { get; set; }
    }

    public enum TwsQuantitySymbol { KGram = 1, Kilogramme, u_Art }

    [Flags]
    public enum TwsPluNormalFlags1 { TareUsed = 1, Plu1 = 2, WeightPrice = 4, UnitPrice = 8, IncludeBarcodeinPlu = 16, IncludeText3InPlu = 32 }

    public enum TwsPresetKeyType { FreeArticle = 0, Subtotal = 1, Discount = 2, Clerk = 6 }

    public enum TwsPCPresetKeyType { MenuItem = 0, CategoryItem = 1, SpecialItem = 2, UnitaryArticle = 4, FunctionItem = 5, MessageItem = 6 }

    public enum TwsEan13BarCodeType { Ean13_DEpeser = 1 }

    public enum TwsLabelFormat { SmallLabelFormat01 = 1 }

    public enum TwsTraceabilityMode { ManualMode = 0, CategoryMode = 1, DynamicCategoryMode = 2 }

    public enum TwsMarkdownType { Start1 = 1 }

    public enum TwsDiscountType { OverrideTwoLimitSelectOne = 1 }
}
