/*
 * Employee id, mobile and OTP text that InsertOTP saves and ValidateOTP checks.
 */
namespace IxneNia.Model.Empanel
{
    public class mEOI
    {
        public string EmplId { get; set; }
        public string Mobile { get; set; }
        public string OTPNo { get; set; }
    }
}
