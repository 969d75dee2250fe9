/*
 * Holds FAQ content in two groups, DA and DS; each Faq has a title and typed content items.
 */
using System.Collections.Generic;

namespace Prilaren.Abstractions.UI;

public class Definition
{
    public Faq[] DA { get; init; }

    public Faq[] DS { get; init; }
}



public class FaqContentItem
{
    /// <summary>
    /// Type tells how the item is shown; Value holds its text and Items holds its list entries.
    /// </summary>
    public string Type { get; set; }

    public string Value { get; set; }

    public List<string> Items { get; set; }
}

public class Faq
{
    public string Title { get; init; } = string.Empty;

    public List<FaqContentItem> Content { get; set; }
}
