/* Stands in for RaTesslib, the native library that turns the outline of a drawing's area (alarm area, attendance
 * area, link to a drawing) into triangles for the rTouch 5.0 panels; DaldaLia.M5.ImageToolkit.Tessellation calls it.
 * The real library's output layout is not known here, so this one writes its own:
 *   int32 n (the number of triangles), then n triangles of three corners, each corner two float32 (x, y),
 *   all little-endian; n = 0 for fewer than three corners.
 * The outline comes as "x,y|x,y|..." and may be concave; it is cut into triangles by clipping ears.
 *   int  Tessellate(const char *coordinates, unsigned char **data)  returns the byte count of *data
 *   void Free(unsigned char *data)                                  releases *data */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { float x, y; } corner;

static double cross(corner a, corner b, corner c)
{
    return ((double)b.x - a.x) * ((double)c.y - a.y) - ((double)b.y - a.y) * ((double)c.x - a.x);
}

static int inside(corner p, corner a, corner b, corner c)
{
    return cross(a, b, p) >= 0 && cross(b, c, p) >= 0 && cross(c, a, p) >= 0;
}

static int parse(const char *text, corner **corners)
{
    int count = 0, size = 16;
    *corners = malloc(size * sizeof(corner));
    while (text && *text)
    {
        char *end;
        float x = strtof(text, &end);
        if (end == text || *end != ',')
            break;
        text = end + 1;
        float y = strtof(text, &end);
        if (end == text)
            break;
        if (count == size)
            *corners = realloc(*corners, (size *= 2) * sizeof(corner));
        (*corners)[count].x = x;
        (*corners)[count++].y = y;
        text = *end == '|' ? end + 1 : end;
    }
    return count;
}

int Tessellate(const char *coordinates, unsigned char **data)
{
    corner *p;
    int n = parse(coordinates, &p);
    int triangles = n >= 3 ? n - 2 : 0;
    unsigned char *out = malloc(4 + triangles * 3 * sizeof(corner));
    int32_t written = 0;
    double area = 0;
    int *left = malloc((n > 0 ? n : 1) * sizeof(int)), remaining = n;

    for (int i = 0; i < n; i++)
    {
        left[i] = i;
        area += (double)p[i].x * p[(i + 1) % n].y - (double)p[(i + 1) % n].x * p[i].y;
    }
    if (area < 0) /* clockwise: walk it the other way so that ears turn left */
        for (int i = 0; i < n; i++)
            left[i] = n - 1 - i;

    while (remaining >= 3)
    {
        int ear = -1;
        for (int i = 0; i < remaining && ear < 0; i++)
        {
            corner a = p[left[(i + remaining - 1) % remaining]], b = p[left[i]], c = p[left[(i + 1) % remaining]];
            if (cross(a, b, c) <= 0)
                continue;
            ear = i;
            for (int j = 0; j < remaining; j++)
            {
                corner q = p[left[j]];
                int k = j;
                if (k != i && k != (i + remaining - 1) % remaining && k != (i + 1) % remaining && inside(q, a, b, c))
                {
                    ear = -1;
                    break;
                }
            }
        }
        if (ear < 0) /* nothing convex left (collinear or self-crossing rest): take the next corner as it is */
            ear = 0;
        corner t[3] = { p[left[(ear + remaining - 1) % remaining]], p[left[ear]], p[left[(ear + 1) % remaining]] };
        memcpy(out + 4 + written * sizeof(t), t, sizeof(t));
        written++;
        memmove(left + ear, left + ear + 1, (remaining - ear - 1) * sizeof(int));
        remaining--;
    }
    memcpy(out, &written, 4);
    free(left);
    free(p);
    *data = out;
    return 4 + written * 3 * (int)sizeof(corner);
}

void Free(unsigned char *data)
{
    free(data);
}
