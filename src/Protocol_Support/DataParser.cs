/*
 * Works out a device status code from response data. Parse scans every value, and if one is not an
 * integer, reads it as a single UTF-16 character whose code may fall in 0xE000–0xE006. The result
 * goes into errorCode and isError, and GetErrorDescription turns errorCode into a name. The
 * constructor that takes data runs Parse at once, and a parser can be reused by calling Parse
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Crestron.SimplSharp;

namespace GalraRel.Protocol_Support
{
    public class DataParser
    {
        #region Public Var

        public bool IsError
        {
            get
            {
                return isError;
            }
        }

        #endregion
        #region Private Var

        private bool isError = false;
        /// <summary>
        /// Stays -1 until Parse sets it, so GetErrorDescription returns UNDEFINED_ERROR before that.
        /// Null data is logged by the outer catch and leaves the code unchanged.
        /// </summary>
        private int errorCode = -1;

        #endregion

        public DataParser()
        {

        }

        public DataParser(Dictionary<NorvivexDataType, CommandIdResponse> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<NorvivexDataType, CommandIdResponse> data)
        {
            try
            {
                int code = 0;
                string value = "";

                try
                {

                    // An empty dictionary skips both loops and ends at OK (0xE000). A numeric
                    // string too large for Int32 throws OverflowException, which only the outer
                    // catch takes, so errorCode and isError keep their previous values.
                    foreach (CommandIdResponse e in data.Values)
                    {
                        foreach (string key in e.Keys)
                        {
                            value = e[key];
                            // The first non-numeric value stops the loop, and value then holds it
                            // for the catch.
                            Int32.Parse(value);
                        }
                    }
                    this.errorCode = 0xE000;
                    isError = false;

                }
                catch (FormatException)
                {
                    // isError is cleared first, so only a code above 0xE000 sets it again.
                    isError = false;
                    // One character gives two big-endian bytes. For example, U+E003 gives bytes E0
                    // 03, so code = 0xE003 = 57347, which maps to VALUE_ERROR.
                    byte[] bytes = Encoding.BigEndianUnicode.GetBytes(value);

                    // Anything other than one UTF-16 code unit, such as "abc" with six bytes,
                    // falls back to OK.
                    if (bytes.Length == 2)
                    {
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            code <<= 8;
                            code |= bytes[i];
                        }

                        // 57344–57350 is 0xE000–0xE006. 0xE000 itself stores OK with isError
                        // false, and a single character outside the range also maps to OK.
                        if (code >= 57344 && code <= 57350)
                        {
                            this.errorCode = code;
                            if (code > 57344)
                            {
                                isError = true;
                            }
                        }
                        else
                        {
                            this.errorCode = 0xE000;
                        }
                    }
                    else
                    {
                        this.errorCode = 0xE000;
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Exception("DataParser.Parse.Exception: ", ex);
            }


        }

        public string GetErrorDescription()
        {
            try
            {
                // Values from 0xE000 to 0xE006 have names; any other value falls through to
                // UNDEFINED_ERROR below.
                switch (errorCode)
                {
                    case 0xE000: return "OK";
                    case 0xE001: return "ID_ERROR";
                    case 0xE002: return "COMMAND_ERROR";
                    case 0xE003: return "VALUE_ERROR";
                    case 0xE004: return "ACTION_ERROR";
                    case 0xE005: return "UNKNOWN_ERROR";
                    case 0xE006: return "PERMISSION_ERROR";
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("DataParser.GetErrorDescription.Exception: ", ex);

            }
            return "UNDEFINED_ERROR";
        }
    }
}
