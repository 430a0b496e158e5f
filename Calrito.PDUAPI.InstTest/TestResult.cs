/*
 * Sorts eTestResult values by their numeric range: 1–29 are results, 30–89 errors, and 90 and
 * above states. Values below 1 fall in no class. ConvertToString returns a fixed text with the
 * numeric value appended.
 */
using System;

namespace Calrito.PDUAPI.InstTest
{
    public static class TestResult
    {
        public static bool IsResult(eTestResult Result)
        {
            // For example, 29 is a result and 30 is not; 0 and negative values are rejected.
            return (1 <= Convert.ToInt32(Result)) && (30 > Convert.ToInt32(Result));
        }

        public static bool IsError(eTestResult Result)
        {
            return (30 <= Convert.ToInt32(Result)) && (90 > Convert.ToInt32(Result));
        }

        public static bool IsState(eTestResult Result)
        {
            // No upper bound applies, so every value from 90 up counts as a state.
            return (90 <= Convert.ToInt32(Result));
        }
        public static string ConvertToString(eTestResult Result)
        {
            var text = "";

            switch (Result)
            {
                case eTestResult.NoError:
                    text = "No error";
                    break;

                case eTestResult.NoResponse:
                    text = "No response from vehicle";
                    break;

                case eTestResult.BusError:
                    text = "Bus error";
                    break;

                case eTestResult.NoLicenceAvailable:
                    text = "No licence available";
                    break;

                case eTestResult.ModuleInUseAlready:
                    text = "Module already in use";
                    break;

                case eTestResult.ModuleNotAvailable:
                    text = "Module not available";
                    break;

                case eTestResult.FailedToLoadInterface:
                    text = "Failed to load interface";
                    break;

                case eTestResult.SystemError:
                    text = "System error";
                    break;

                case eTestResult.TimedOut:
                    text = "Test timed out";
                    break;

                case eTestResult.FileNotFound:
                    text = "Installation test not found";
                    break;

                case eTestResult.AccessDenied:
                    text = "Couldn't start installation test";
                    break;

                case eTestResult.Canceled:
                    text = "Test canceled by user";
                    break;

                case eTestResult.Running:
                    text = "Installation test running";
                    break;

                case eTestResult.Undefined:
                    text = "undefined state";
                    break;

                default:
                    text = "unknown result";
                    break;
            }

            // A value that the switch does not list gives, for example, "unknown result (77)".
            return text + " (" + Convert.ToInt32(Result).ToString() + ")";
        }
    }
}
