/*
 * Wraps one service call's outcome, a transport success flag plus the raw response text. Two
 * checks count it as successful only when the text parses as JSON with a true IsSuccess; the
 * second also splits the server's Message into header, content and error code for display.
 */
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

        // A body that is the literal text null counts as a failure, the same as a missing one.
        if (Message == null || Message == "null")
        {
            return false;
        }

        try
        {
            parsedJsonNode = JSON.Parse(Message);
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

    public bool CheckMessageSuccess(out JSONNode parsedJsonNode, out string Header, out string Content, out string ErrorCode)
    {
        parsedJsonNode = null;
        // These defaults are what the caller gets when the transport failed, the message is null
        // or "null", or parsing throws before ErrorMessage runs.
        Header = "Connection Error";
        Content = "Please ensure that you are connected to the internet.";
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
            ErrorMessage(parsedJsonNode["Message"].Value, out Header, out Content, out ErrorCode);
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
        // Splits on up to two pipes: "A|B|C" gives Header "A", Content "B" and ErrorCode "C". With
        // no pipe, Header and Content are empty and the whole string becomes the code. A pipe at
        // index 0 is not taken as a separator, because ind must be above zero.
        int ind = error.IndexOf("|");
        if(ind > 0)
        {
            Header = error.Substring(0, ind);
            error = error.Substring(ind + 1);
        } else
        {
            Header = "";
        }

        ind = error.IndexOf("|");
        if (ind > 0)
        {
            Content = error.Substring(0, ind);
            error = error.Substring(ind + 1);
        }
        else
        {
            Content = "";
        }
        ErrorCode = error;
    }
}
