/*
 * Wraps the outcome of a Server call: a success flag plus the raw response text. A reply counts as
 * successful only if the call succeeded, the text is present and is not the literal "null", it
 * parses as SimpleJSON, and its IsSuccess field is true. The longer overload also splits the
 * reply's Message field into a header, content and error code for display.
 */
using UnityEngine;
using Utility.SimpleJSON;

public class ServiceCallResult
{
    public bool Success { get; set; }
    public string Message { get; set; }

    public ServiceCallResult(bool success, string message)
    {
        Success = success;
        Message = message;
    }

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode)
    {
        parsedJsonNode = null;
        if (!Success)
        {
            return false;
        }

        if (Message == null || Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = JSON.Parse(Message);
            if (!parsedJsonNode["IsSuccess"].AsBool)
                return false;
        }
        catch
        {
            return false;
        }

        return true;
    }

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
    {
        parsedJsonNode = null;
        Header = "Connection Error";
        Content = "Please ensure that you are connected to the internet.";
        // These connection-error defaults remain when the call failed, the body is missing or
        // parsing throws. Once the reply parses, ErrorMessage replaces all three, even when
        // IsSuccess is true.
        ErrorCode = "Error #4";

        if (!Success)
        {
            return false;
        }

        if (Message == null || Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = JSON.Parse(Message);
            ErrorMessage(parsedJsonNode["Message"].Value ?? "", out Header, out Content, out ErrorCode);
            if (!parsedJsonNode["IsSuccess"].AsBool)
            {              
                return false;
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    private void ErrorMessage(string error, out string Header, out string Content, out string ErrorCode)
    {
        // Splits "header|content|code". For example, "Oops|Retry|E12" gives "Oops", "Retry" and
        // "E12". A missing separator, or one at position 0, leaves that part empty and keeps the
        // text as it is, so "E12" alone becomes the code.
        int indofSeparator = error.IndexOf("|");

        // set header
        if (indofSeparator > 0)
        {
            Header = error.Substring(0, indofSeparator);
            error = error.Substring(indofSeparator + 1);
        }
        else
        {
            Header = "";
        }

        // set content
        indofSeparator = error.IndexOf("|");
        if (indofSeparator > 0)
        {
            Content = error.Substring(0, indofSeparator);
            error = error.Substring(indofSeparator + 1);
        }
        else
        {
            Content = "";
        }

        ErrorCode = error;
    }
}
