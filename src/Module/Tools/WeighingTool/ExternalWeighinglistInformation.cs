/*
 * Holds a weighing list's identifiers, name, creation date and author, together with the balance
 * type, serial number, software, last adjustment and a program version, all as unchecked strings
 * that any caller can set.
 */
namespace prepDATA20.Module.Tools.WeighingTool
{
    public class ExternalWeighinglistInformation
    {
        public string externalWeighinglistId { get; set; }
        public string name {  get; set; }
        public string methodId { get; set; }
        public string samplelistId {  get; set; }
        public string samplePlate {  get; set; }
        public string creationDate { get; set; }
        public string author { get; set; }

        public string balanceTyp { get; set; }
        public string balanceSerialnumber {  get; set; }
        public string balanceSoftware { get; set; }
        public string balanceLastAdjustment { get; set; }
        public string prepDataVersion { get; set; }
    }
}
