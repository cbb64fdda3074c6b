/*
 * Response shape for creating a cashflow record: the success flag plus the identifiers of the
 * created record.
 */
namespace Summary.ValtaTor
{
    public class CreateCashflowResponseModel : BaseResponseModel
    {
        public CashflowInfo Result { get; set; }
    }

    public class CashflowInfo
    {
        public string Id { get; set; }
        public string Cashflow4you_No { get; set; }
    }

}
