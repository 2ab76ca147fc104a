namespace ElroRix
{
    /// <summary>
    /// Report export formats, in the order of the export format list (cmdSend_Click casts its
    /// SelectedIndex + 1). None marks a preview.
    /// </summary>
    public enum ExportFormat
    {
        None = 0,
        PDF = 1,
        Word = 2,
        Excel = 3,
        HTML = 4
    }

    /// <summary>
    /// Report types, in the order of the report list (SelectedIndex + 1).
    /// </summary>
    public enum ReportType
    {
        Department = 1,
        Employee = 2,
        BarChart = 3
    }

    /// <summary>
    /// Webmail account types, as the values of the account lists.
    /// </summary>
    public enum SMTPType
    {
        Gmail = 1,
        Hotmail = 2,
        Yahoo = 3,
        YahooPlus = 4
    }

    /// <summary>
    /// The Application row's CopySender setting: whether the sending account gets a copy.
    /// </summary>
    public enum CopySender
    {
        DoNotCopy = 0,
        CCSender = 1,
        BCCSender = 2,
        ToSenderBCCRecipients = 3
    }

    /// <summary>
    /// Sort orders of the department and bar chart reports.
    /// </summary>
    public enum IXSATOSort
    {
        LastName,
        StartTime,
        Assignment,
        LaborType
    }
}
