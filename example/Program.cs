using System;
using IxneNia.DAL.Empanel;
using IxneNia.Model.Empanel;

// The caller's part of the OTP job: save an OTP, then check the right one and a wrong one.
class Program
{
    static void Main()
    {
        EOIDAL dal = new EOIDAL();
        mEOI otp = new mEOI { EmplId = "E1001", Mobile = "9800000001", OTPNo = "4821" };
        dal.InsertOTP(otp, "InsertOTP");
        Console.WriteLine(dal.ValidateOTP(otp, "ValidateOTP"));
        otp.OTPNo = "0000";
        Console.WriteLine(dal.ValidateOTP(otp, "ValidateOTP"));
    }
}
