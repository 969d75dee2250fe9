/*
 * Two plain view models: a titled group holding a list of images, each image with a description, a
 * source and an aspect ratio.
 */
using System.Collections.Generic;

namespace Prilaren.Abstractions.AppFormModels;

public class ImagesDisplayerModel
{
    public string GroupDescription { get; set; }
    public List<ImageDisplayModel> Images { get; set; } = new();
}

public class ImageDisplayModel
{
    public string Description { get; set; }
    public string ImageSrc { get; set; }
    public double AspectRatio { get; set; }
}
