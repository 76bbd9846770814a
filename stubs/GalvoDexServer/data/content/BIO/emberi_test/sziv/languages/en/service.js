var service = {};
