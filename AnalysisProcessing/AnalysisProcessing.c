/*
 * Native routines that the managed code imports as "AnalysisProcessing.dll".
 * Each function matches the DllImport declaration named in its comment.
 * Masks are one byte per pixel, row-major (index = y * width + x); a volume is an array of
 * slice pointers.
 */

/* D2ImageBitmap.makePixelData: one slice as 24-bit B,G,R pixels, windowed from lower to upper,
 * with the mask colour blended in at maskopacity (setPixelDataNormal is the managed twin). */
void E_MakePixelData(const short *image, int width, int height, const unsigned char *mask,
                     const int *colortable, const unsigned char *masksearch, float maskopacity,
                     short upper, short lower, unsigned char *pixel)
{
    int thresholddif = upper - lower;
    float maskop_1 = 1.0f - maskopacity;
    int count = width * height;
    for (int index = 0; index < count; index++)
    {
        unsigned char *p = pixel + index * 3;
        short data = image[index];
        int maskcolor = colortable[masksearch[mask[index]]];
        unsigned char pixelvalue;
        if (data <= lower)
        {
            pixelvalue = 0;
        }
        else if (data >= upper)
        {
            pixelvalue = 255;
        }
        else
        {
            pixelvalue = (unsigned char)(255 * (data - lower) / thresholddif);
        }
        /* The palette holds Color.ToArgb values, so black is 0xFF000000: colour 0 (no overlay)
         * is judged on the R, G and B bits only. */
        if ((maskcolor & 0xFFFFFF) == 0)
        {
            p[0] = pixelvalue;
            p[1] = pixelvalue;
            p[2] = pixelvalue;
            continue;
        }
        float weight_0 = maskop_1 * pixelvalue;
        p[0] = (unsigned char)(weight_0 + maskopacity * (maskcolor & 255));
        p[1] = (unsigned char)(weight_0 + maskopacity * ((maskcolor >> 8) & 255));
        p[2] = (unsigned char)(weight_0 + maskopacity * ((maskcolor >> 16) & 255));
    }
}

/* D2MaskData.toMaskData: writes maskvalue wherever the locked bitmap's pixel (B,G,R first, rows
 * padded to 4 bytes) has the R, G and B of color (an ARGB value). */
void E_PixelDataToMaskData(const unsigned char *pixeldata, int color, unsigned char *maskdata,
                           unsigned char maskvalue, int width, int height, int depth)
{
    int stride = (width * depth + 3) & ~3;
    unsigned char r = (color >> 16) & 255, g = (color >> 8) & 255, b = color & 255;
    for (int y = 0; y < height; y++)
    {
        const unsigned char *row = pixeldata + y * stride;
        for (int x = 0; x < width; x++)
        {
            const unsigned char *p = row + x * depth;
            if (p[0] == b && p[1] == g && p[2] == r)
            {
                maskdata[y * width + x] = maskvalue;
            }
        }
    }
}

/* MakingBitmap.blendPixelData: source * alpha + addimage * (1 - alpha), except where addimage
 * is the transparent colour (stored B,G,R), which keeps source. */
void E_AddAlphaBlendingImage(float alpha, int length, int depth, const unsigned char *source,
                             const unsigned char *addimage, unsigned char transparentr,
                             unsigned char transparentg, unsigned char transparentb,
                             unsigned char *blendimage)
{
    for (int index = 0; index + depth <= length; index += depth)
    {
        const unsigned char *a = addimage + index;
        int transparent = a[0] == transparentb && a[1] == transparentg && a[2] == transparentr;
        for (int j = 0; j < depth; j++)
        {
            int info = index + j;
            blendimage[info] = transparent ? source[info]
                                           : (unsigned char)(source[info] * alpha + addimage[info] * (1.0f - alpha));
        }
    }
}

/* AnalysisData.MakeOrderOfHighPriorityMask: each pixel takes the value of the first mask in
 * the list that is nonzero there, else 0. */
void E_MakeOrderOfHighPriorityMask(unsigned char **maskdata, int masknumber, unsigned char *mask,
                                   int width, int height)
{
    int count = width * height;
    for (int index = 0; index < count; index++)
    {
        unsigned char value = 0;
        for (int i = 0; i < masknumber && value == 0; i++)
        {
            value = maskdata[i][index];
        }
        mask[index] = value;
    }
}

/* AnalysisInformation.E_SetEqualMaskValue: every nonzero voxel becomes maskvalue. */
void E_SetEqualMaskValue(unsigned char **maskdata, unsigned char maskvalue, int width, int height,
                         int slicevalue)
{
    int count = width * height;
    for (int s = 0; s < slicevalue; s++)
    {
        unsigned char *slice = maskdata[s];
        for (int index = 0; index < count; index++)
        {
            if (slice[index] != 0)
            {
                slice[index] = maskvalue;
            }
        }
    }
}

/* AnalysisInformation.E_MergeMaskVolume: volumemask becomes maskvalue wherever any of the number
 * volumes (each an array of slice pointers) is nonzero, else 0. */
void E_MergeMaskVolume(unsigned char ***volumemasklist, unsigned char **volumemask,
                       unsigned char maskvalue, int number, int width, int height, int slicevalue)
{
    int count = width * height;
    for (int s = 0; s < slicevalue; s++)
    {
        for (int index = 0; index < count; index++)
        {
            unsigned char value = 0;
            for (int i = 0; i < number; i++)
            {
                if (volumemasklist[i][s][index] != 0)
                {
                    value = maskvalue;
                    break;
                }
            }
            volumemask[s][index] = value;
        }
    }
}

/* Analysis.CalculateMaskVolumeImprovedVersion: the number of slices holding mask voxels and the
 * volume in cubic millimetres. Readers that give zpixelsize 0 (DICOM) store slicestep in pixel
 * widths; the others store it in millimetres with zpixelsize equal to it. */
void E_CalculateMaskVolumeImprovedVersion(unsigned char **maskdata, int width, int height,
                                          int slice, float xpixelsize, float ypixelsize,
                                          float zpixelsize, float slicestep, int *maskslice,
                                          double *maskvolume)
{
    int count = width * height;
    long voxels = 0;
    int slices = 0;
    for (int s = 0; s < slice; s++)
    {
        long n = 0;
        for (int index = 0; index < count; index++)
        {
            if (maskdata[s][index] != 0)
            {
                n++;
            }
        }
        if (n != 0)
        {
            slices++;
        }
        voxels += n;
    }
    double step = zpixelsize == 0.0f ? (double)slicestep * xpixelsize : slicestep;
    *maskslice = slices;
    *maskvolume = voxels * (double)xpixelsize * ypixelsize * step;
}

/* Analysis.CalculateMaskVolume: same arguments and results as the improved version. */
void E_CalculateMaskVolume(unsigned char **maskdata, int width, int height, int slice,
                           float xpixelsize, float ypixelsize, float zpixelsize, float slicestep,
                           int *maskslice, double *maskvolume)
{
    E_CalculateMaskVolumeImprovedVersion(maskdata, width, height, slice, xpixelsize, ypixelsize,
                                         zpixelsize, slicestep, maskslice, maskvolume);
}
