/*
 * Writes one pipe-separated line to the console made of the local long date, long time, message,
 * instance name and database name, with the exception's message added for errors. Info lines print
 * in green and error lines in red, and each method returns false instead of throwing when the
 * console write fails.
 */
using System;

namespace Utilities
{
    public class CustomException
    {
        #region "Public Methods"
        public bool WriteInfoScreen(string customMessage, string instanceName, string databaseName)
        {
            System.Text.StringBuilder customToScreen = new System.Text.StringBuilder();
            customToScreen.Append(System.DateTime.Now.ToLongDateString());
            customToScreen.Append("|");
            customToScreen.Append(System.DateTime.Now.ToLongTimeString());
            customToScreen.Append("|");
            customToScreen.Append(customMessage);
            customToScreen.Append("|");
            customToScreen.Append(instanceName);
            customToScreen.Append("|");
            customToScreen.Append(databaseName); 
            try
            {
                // The colour stays set after the write, so later console output also appears green
                // until something changes it.
                System.Console.ForegroundColor = System.ConsoleColor.Green;
                System.Console.WriteLine(customToScreen.ToString());
                return true;
            }
            catch (Exception ex) 
            {
                // The caught exception is dropped, so the caller learns only that the write
                // failed.
                return false;
            }
        }//end method WriteInfoScreen

        public bool WriteException2Screen(string customMessage, string instanceName, string databaseName, Exception ex)
        {
            System.Text.StringBuilder customToScreen = new System.Text.StringBuilder();
            customToScreen.Append(System.DateTime.Now.ToLongDateString());
            customToScreen.Append("|");
            customToScreen.Append(System.DateTime.Now.ToLongTimeString());
            customToScreen.Append("|");
            customToScreen.Append(customMessage);
            customToScreen.Append("|");
            customToScreen.Append(instanceName);
            customToScreen.Append("|");
            customToScreen.Append(databaseName);
            customToScreen.Append("|");
            // This runs outside the try, so a null ex throws here rather than returning false.
            customToScreen.Append(ex.Message);
            try
            {
                System.Console.ForegroundColor = System.ConsoleColor.Red;
                System.Console.WriteLine(customToScreen.ToString());
                return true;
            }
            catch (Exception ex2)
            {
                return false;
            }
        }//end method WriteException2Screen
        #endregion
    }//end class
}//end namespcae
