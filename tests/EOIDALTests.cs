/*
 * Checks OTP saving and checking against the database. InsertOTP reports Saved. ValidateOTP
 * answers Valid for the OTP saved last for an employee and mobile, and Invalid for a wrong, older
 * or other-mobile one. Each test keys its rows on a fresh employee id.
 */
using IxneNia.DAL.Empanel;
using IxneNia.Model.Empanel;
using Xunit;

namespace IxneNia.DAL.Tests
{
    public class EOIDALTests
    {
        private readonly EOIDAL dal = new EOIDAL();

        [Fact]
        public void ValidateOTP_accepts_the_saved_OTP_and_refuses_another()
        {
            mEOI otp = new mEOI { EmplId = Sql.NewId(), Mobile = "9800000001", OTPNo = "4821" };

            Assert.Equal("Saved", dal.InsertOTP(otp, "InsertOTP").Tables[0].Rows[0]["Status"]);
            Assert.Equal("Valid", dal.ValidateOTP(otp, "ValidateOTP"));
            otp.OTPNo = "4822";
            Assert.Equal("Invalid", dal.ValidateOTP(otp, "ValidateOTP"));
        }

        [Fact]
        public void ValidateOTP_compares_with_the_newest_OTP_of_that_employee_and_mobile()
        {
            string emplId = Sql.NewId();
            dal.InsertOTP(new mEOI { EmplId = emplId, Mobile = "9800000002", OTPNo = "1111" }, "InsertOTP");
            dal.InsertOTP(new mEOI { EmplId = emplId, Mobile = "9800000002", OTPNo = "2222" }, "InsertOTP");

            // With 2222 saved after 1111, the older OTP is refused. 2222 is then refused for a
            // different mobile of the same employee.
            Assert.Equal("Invalid", dal.ValidateOTP(new mEOI { EmplId = emplId, Mobile = "9800000002", OTPNo = "1111" }, "ValidateOTP"));
            Assert.Equal("Invalid", dal.ValidateOTP(new mEOI { EmplId = emplId, Mobile = "9800000003", OTPNo = "2222" }, "ValidateOTP"));
        }
    }
}
