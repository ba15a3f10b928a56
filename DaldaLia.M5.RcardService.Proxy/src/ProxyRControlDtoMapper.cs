using System.Collections.ObjectModel;
using DaldaLia.M5.RcardModel;
using DaldaLia.M5.RcardService.DataTransferObjects.Drawing;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Maps the R-Control drawing list; the backgrounds are left out (R-Control loads them one by one).
    /// </summary>
    public static class ProxyRControlDtoMapper
    {
        public static ObservableCollection<DrawingModel> ToBusiness(DrawingTransferObject[] drawings)
        {
            var models = new ObservableCollection<DrawingModel>();
            foreach (var drawing in drawings ?? new DrawingTransferObject[0])
            {
                var model = ProxyDtoMapper.FromDataTransferObject<DrawingModel>(drawing);
                model.BackgroundImage = null;
                model.BackgroundImageBytes = null;
                models.Add(model);
            }
            return models;
        }
    }
}
