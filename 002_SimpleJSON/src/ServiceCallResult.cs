/*
 * Holds a raw service reply and reports success only when the call succeeded, the message is
 * neither null nor the text "null", and it parses as JSON whose IsSuccess field is true.
 */
using Utility.SimpleJSON;

public class ServiceCallResult
{
    public bool Success { get; set; }
    public string Message { get; set; }

    public ServiceCallResult(bool success, string message)
    {
        this.Success = success;
        this.Message = message;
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
            {
                return false;
            }
        }
        catch
        {
            // A parse error counts as failure, and parsedJsonNode is left null when parsing itself
            // threw.
            return false;
        }

        return true;
    }
}
