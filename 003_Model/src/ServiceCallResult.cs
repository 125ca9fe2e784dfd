/*
 * Wraps the result of a service call. CheckMessageSuccess parses Message as JSON and returns true
 * only if the transport succeeded and the JSON's IsSuccess field is true. The longer overload also
 * splits the response's "Message" field into a header, content and error code. Until that split
 * happens, these keep connection-error defaults.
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
            return false;

        // A body that is the literal text "null" is treated the same as no body.
        if (Message == null || Message == "null")
            return false;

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
        ErrorCode = "Error #4";

        if (!Success)
            return false;

        if (Message == null || Message == "null")
            return false;

        try
        {
            parsedJsonNode = JSON.Parse(Message);
            // The split runs before the IsSuccess check, so on a reported failure the out values
            // come from the server's message. The defaults remain only when the transport failed
            // or parsing threw first.
            ErrorMessage(parsedJsonNode["Message"].Value, out Header, out Content, out ErrorCode);
            if (!parsedJsonNode["IsSuccess"].AsBool)
                return false;            
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Splits the message on "|". For example, "Title|Body|E12" gives Header "Title", Content
    /// "Body" and ErrorCode "E12". Plain "Title" gives an empty Header, an empty Content and
    /// ErrorCode "Title". A "|" at position 0 is not taken as a separator, because index must be
    /// greater than 0.
    /// </summary>
    private void ErrorMessage(string error, out string Header, out string Content, out string ErrorCode)
    {
        int index = error.IndexOf("|");
        if (index > 0)
        {
            Header = error.Substring(0, index);
            error = error.Substring(index + 1);
        }
        else
        {
            Header = "";
        }

        index = error.IndexOf("|");
        if (index > 0)
        {
            Content = error.Substring(0, index);
            error = error.Substring(index + 1);
        }
        else
        {
            Content = "";
        }

        ErrorCode = error;
    }
}
